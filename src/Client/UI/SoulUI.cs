/*
 * Binds FeatureType.Soul to the generic FeatureUI screen, whose entries are SoulItemUI.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Managers;
    using DorraTec.Data;

    public class SoulUI : FeatureUI<SoulItemUI>
    {
        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.Soul;
            }
        }
    }
}
