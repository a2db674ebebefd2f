/*
 * Lists the player's titles, creating one ChengHaoItemUI per entry of ChengHao.ChengHaos and
 * handing each its pair under "chenghao", and shows the combined title buff. A CHENGHAOCHANGED
 * message logs the newly active title and sets NeedUpdate, which redraws only the buff total
 * because the list is built once in StartCore.
 */
namespace DorraTec.Client.UI
{
	using UnityEngine;
	using UnityEngine.UI;
	using DorraTec.Client.Managers;
	using DorraTec.Data;

	public class ChengHaoUI : BaseUI
	{
		private Text buffText;
		private Transform contentTransform;
		private Button yuanLiButton;
		private Player player;

		protected override bool IsReturnable { get => true; }

		protected override void StartCore()
		{
			buffText = GetChildComponent<Text>("PanelOptions/PanelBuffer/TextBuffer");
			contentTransform = GetChildComponent<Transform>("ScrollViewVertical/Viewport/Content");
			yuanLiButton = GetChildComponent<Button>("ButtonYuanLi");
			player = Global.Player;
			// The button shows only from level 301 upward.
			yuanLiButton.gameObject.SetActive(player.Level >= 301);
			yuanLiButton.onClick.AddListener(YuanLiButtonClick);
			MessageCenter.AddMsgListener("CHENGHAOCHANGED", ChengHaoChanged);
			FillContent();
		}

		protected override void UpdateCore()
		{
			// Both title buffs are multipliers, so 1.25 becomes 25.
			var charBuff = (player.ChengHao.Buff - 1) * 100;
			var dingzhibuff = (player.DingZhiChengHao.Buff - 1) * 100;
			// The two percentages add: buffs of 1.25 and 1.1 give 25 + 10 = 35, shown with a %
			// sign.
			var totalBuff = charBuff + dingzhibuff;
			buffText.text = new Number(totalBuff).ToUnitString(GameData.Instance.Units, Colors.Green, "%");
			NeedUpdate = false;
		}

		protected override void DestroyCore()
		{
			MessageCenter.RemoveMsgListener("CHENGHAOCHANGED", ChengHaoChanged);
		}

		private void YuanLiButtonClick()
		{
			MessageManager.AddMessage("该功能暂时并未开启");
		}

		private void ChengHaoChanged(object obj)
		{
			LogManager.DevLog(string.Format("玩家【{0}】激活【{1}】称号", Global.Player.Name, GameData.Instance.ChengHaos.Find(c => c.Id == Global.Player.ChengHao.ActiveId)), "ChengHaoUI/ChengHaoChanged", string.Format("激活称号加成:{0}", Global.Player.ChengHao.BuffString));
			NeedUpdate = true;
		}

		private void FillContent()
		{
			// Existing rows are removed first so that refilling cannot duplicate them.
			UIManager.RemoveChildren(contentTransform);
			foreach (var ch in Global.Player.ChengHao.ChengHaos) {
				CreateChildUIFromPrefab<ChengHaoItemUI>(contentTransform, ui => {
					ui.Set("chenghao", ch);
				});
			}
		}
	}
}
