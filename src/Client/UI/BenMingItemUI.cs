/*
 * List entry type for BenMingUI; adds nothing to FeatureItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Network;
    using DorraTec.Data;

    public class BenMingItemUI : FeatureItemUI
    {
    }
}
