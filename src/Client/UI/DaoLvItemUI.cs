/*
 * Names DaoLv entries as data.Name, Helper.DotSplitter and the matching DaoLvNames name for the
 * player's gender, coloured by ColorId.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Data;

    public class DaoLvItemUI : FeatureItemUI
    {
        protected override string GetName(BuffFeatureData data)
        {
            var daoLvNameData = GameData.Instance.DaoLvNames.Find(d => d.Id == data.Id);
            var name = data.Name + Helper.DotSplitter + daoLvNameData.Names.Get(Global.Player.Gender).Value;
            return Helper.GetColoredText(name, data.ColorId);
        }
    }
}
