/*
 * List entry type for FuZhouUI; adds nothing to FeatureItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Network;
    using DorraTec.Data;

    public class FuZhouItemUI : FeatureItemUI
    {
    }
}
