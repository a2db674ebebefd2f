/*
 * List entry type used by LianDanUI; adds nothing to FeatureItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Network;
    using DorraTec.Data;

    public class DanYaoItemUI : FeatureItemUI
    {
    }
}
