/*
 * Binds FeatureType.LianDan to the generic FeatureUI screen, using DanYaoItemUI as its entry type.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Managers;
    using DorraTec.Data;

    public class LianDanUI : FeatureUI<DanYaoItemUI>
    {
        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.LianDan;
            }
        }
    }
}
