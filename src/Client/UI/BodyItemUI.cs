/*
 * List entry type for BodyUI; adds nothing to FeatureItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Network;
    using DorraTec.Data;

    public class BodyItemUI : FeatureItemUI
    {
    }
}
