/*
 * List entry type for GongFaUI; adds nothing to FeatureItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Network;
    using DorraTec.Data;

    public class GongFaItemUI : FeatureItemUI
    {
    }
}
