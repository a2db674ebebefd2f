/*
 * Binds FeatureType.DaoTu to the generic FeatureUI screen, whose entries are DaoTuItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Managers;
    using DorraTec.Data;

    public class DaoTuUI : FeatureUI<DaoTuItemUI>
    {
        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.DaoTu;
            }
        }
    }
}
