/*
 * Binds FeatureType.LianQi to the generic FeatureUI screen, whose entries are LianQiItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Managers;
    using DorraTec.Data;

    public class LianQiUI : FeatureUI<LianQiItemUI>
    {
        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.LianQi;
            }
        }
    }
}
