/*
 * Binds FeatureType.LiLian to the generic FeatureUI screen, whose entries are LiLianItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Managers;
    using DorraTec.Data;

    public class LiLianUI : FeatureUI<LiLianItemUI>
    {
        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.LiLian;
            }
        }
    }
}
