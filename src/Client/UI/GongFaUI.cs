/*
 * Binds FeatureType.GongFa to the generic FeatureUI screen, whose entries are GongFaItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Managers;
    using DorraTec.Data;

    public class GongFaUI : FeatureUI<GongFaItemUI>
    {
        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.GongFa;
            }
        }
    }
}
