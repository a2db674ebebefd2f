/*
 * List entry type for ChongWuUI; adds nothing to FeatureItemUI.
 */
namespace DorraTec.Client.UI
{
    public class ChongWuItemUI : FeatureItemUI
    {
    }
}
