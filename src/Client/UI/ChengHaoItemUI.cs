/*
 * Shows one title row from an int pair the owner sets under "chenghao": index 0 is a location id,
 * with 0 for none, and index 1 is the title id. UpdateCore renders the name, description and buff
 * from GameData and labels the button by whether this pair is the player's active title. The
 * button asks CharactorManager to activate the pair, and a CHENGHAOCHANGED message sets NeedUpdate
 * so the row redraws its label.
 */
namespace DorraTec.Client.UI
{
	using UnityEngine;
	using UnityEngine.UI;
	using DorraTec.Client.Managers;
	using DorraTec.Data;

	public class ChengHaoItemUI : BaseUI
	{
		private Text nameText;
		private Button activeButton;
		private Text buffText;
		private Text descriptionText;
		private Text buttonText;

		private readonly string activeString = "已激活";
		private readonly string inactiveString = "激活";

		protected override void StartCore()
		{
			nameText = GetChildComponent<Text>("TextName");
			activeButton = GetChildComponent<Button>("ButtonActive");
			activeButton.onClick.AddListener(ActiveClick);
			buttonText = activeButton.GetChildComponent<Text>("Text");
			buffText = GetChildComponent<Text>("TextBuff");
			descriptionText = GetChildComponent<Text>("TextDescription");
			MessageCenter.AddMsgListener("CHENGHAOCHANGED", ChengHaoChanged);
		}

		protected override void DestroyCore()
		{
			MessageCenter.RemoveMsgListener("CHENGHAOCHANGED", ChengHaoChanged);
		}

		protected override void UpdateCore()
		{
			var chenghao = Get<int[]>("chenghao");
			// The row counts as active when the title ids match and either the locations match or
			// the row has no location.
			if ((Global.Player.ChengHao.ActiveId == chenghao[1] && Global.Player.ChengHao.ActiveLocation == chenghao[0])
				|| (Global.Player.ChengHao.ActiveId == chenghao[1] && chenghao[0] == 0)) {
				buttonText.text = activeString;
			}
			else {
				buttonText.text = inactiveString;
			}
			var ch = GameData.Instance.ChengHaos.Find(c => c.Id == chenghao[1]);
			string locName = "";
			if (chenghao[0] != 0) {
				var loc = GameData.Instance.Locations.Find(l => l.Id == chenghao[0]);
				locName = loc.Name;
			}
			// Title names and descriptions are format strings whose {0} takes the location name,
			// which stays empty for location 0.
			nameText.text = Helper.GetColoredText(string.Format(ch.Name, locName), ch.ColorId);
			descriptionText.text = string.Format(ch.Description, locName);
			buffText.text = string.Format("获得修为增加{0}%", ch.Buff);
			NeedUpdate = false;
		}

		private void ActiveClick()
		{
			var chenghao = Get<int[]>("chenghao");
			CharactorManager.ActiveChengHao(chenghao[1], chenghao[0]);
		}

		private void ChengHaoChanged(object obj)
		{
			NeedUpdate = true;
		}
	}
}
