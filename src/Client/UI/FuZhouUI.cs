/*
 * Binds FeatureType.FuZhou to the generic FeatureUI screen, whose entries are FuZhouItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Managers;
    using DorraTec.Data;

    public class FuZhouUI : FeatureUI<FuZhouItemUI>
    {
        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.FuZhou;
            }
        }
    }
}
