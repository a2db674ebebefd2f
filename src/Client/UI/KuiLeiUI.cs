/*
 * Binds FeatureType.KuiLei to the generic FeatureUI screen, whose entries are KuiLeiItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Managers;
    using DorraTec.Data;

    public class KuiLeiUI : FeatureUI<KuiLeiItemUI>
    {
        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.KuiLei;
            }
        }
    }
}
