/*
 * List entry type for LiLianUI; adds nothing to FeatureItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Network;
    using DorraTec.Data;

    public class LiLianItemUI : FeatureItemUI
    {
    }
}
