/*
 * List entry type for KuiLeiUI; adds nothing to FeatureItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Network;
    using DorraTec.Data;

    public class KuiLeiItemUI : FeatureItemUI
    {
    }
}
