/*
 * List entry type for DaoTuUI; adds nothing to FeatureItemUI.
 */
namespace DorraTec.Client.UI
{
    public class DaoTuItemUI : FeatureItemUI
    {
    }
}
