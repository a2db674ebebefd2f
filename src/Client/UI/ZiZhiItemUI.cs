/*
 * FeatureItemUI subtype ZiZhiItemUI, with no members of its own.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Network;
    using DorraTec.Data;

    public class ZiZhiItemUI : FeatureItemUI
    {
    }
}
