/*
 * Fills one row of the JieMian list once at start. The location found by the stored locationId
 * gives the colored name and the description, and the stored population fills the buff line. There
 * is no update handling, so JieMianUI rebuilds rows to show new numbers.
 */
using UnityEngine.UI;
using DorraTec.Data;

namespace DorraTec.Client.UI
{
    public class JieMianItemUI : BaseUI
    {
        private Text nameText;
        private Text buffText;
        private Text descriptionText;

        protected override void StartCore()
        {
            nameText = GetChildComponent<Text>("TextName");
            buffText = GetChildComponent<Text>("TextBuff");
            descriptionText = GetChildComponent<Text>("TextCost");

            var locationId = Get<int>("locationId");
            var population = Get<int>("population");

            var location = GameData.Instance.Locations.Find(l => l.Id == locationId);

            nameText.text = Helper.GetColoredText(location.Name, location.ColorId);
            descriptionText.text = location.Description;

            buffText.text = string.Format($"此界目前拥有修真者 {population}");
        }
    }
}
