/*
 * List entry type for SoulUI; adds nothing to FeatureItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Network;
    using DorraTec.Data;

    public class SoulItemUI : FeatureItemUI
    {
    }
}
