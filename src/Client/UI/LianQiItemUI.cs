/*
 * List entry type for LianQiUI; adds nothing to FeatureItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Network;
    using DorraTec.Data;

    public class LianQiItemUI : FeatureItemUI
    {
    }
}
