/*
 * List entry type for ZhenFaUI; adds nothing to FeatureItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Network;
    using DorraTec.Data;

    public class ZhenFaItemUI : FeatureItemUI
    {
    }
}
