/*
 * Binds FeatureType.ChongWu to the generic FeatureUI screen, whose entries are ChongWuItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Managers;
    using DorraTec.Data;

    public class ChongWuUI : FeatureUI<ChongWuItemUI>
    {
        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.ChongWu;
            }
        }
    }
}
