/*
 * Binds FeatureType.BenMing to the generic FeatureUI screen, whose entries are BenMingItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Managers;
    using DorraTec.Data;

    public class BenMingUI : FeatureUI<BenMingItemUI>
    {
        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.BenMing;
            }
        }
    }
}
