/*
 * Binds FeatureType.DaoLv to the generic FeatureUI screen, whose entries are DaoLvItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Managers;
    using DorraTec.Data;

    public class DaoLvUI : FeatureUI<DaoLvItemUI>
    {
        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.DaoLv;
            }
        }
    }
}
