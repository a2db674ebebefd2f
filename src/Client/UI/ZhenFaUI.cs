/*
 * Binds FeatureType.ZhenFa to the generic FeatureUI screen, whose entries are ZhenFaItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Managers;
    using DorraTec.Data;

    public class ZhenFaUI : FeatureUI<ZhenFaItemUI>
    {
        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.ZhenFa;
            }
        }
    }
}
