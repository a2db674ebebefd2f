/*
 * Shows the player's YuanLi total and custom title, lets the player submit a new custom title and
 * toggles it on or off. StartCore and the three message handlers compute display values into
 * fields and set NeedUpdate; UpdateCore then copies those fields to the widgets. Clicks validate
 * and call CharactorManager, so the shown values change when the matching message arrives, not at
 * click time.
 */
namespace DorraTec.Client.UI
{
	using UnityEngine;
	using UnityEngine.UI;
	using DorraTec.Client.Managers;
	using DorraTec.Data;

	public class YuanLiUI : BaseUI
	{
		private Text yuanLiText;
		private Text dingZhiChengHaoText;
		private InputField chengHaoInputField;
		private Button qiYuanButton;
		private Button dingZhiChengHaoButton;
		private Button jiHuoButton;
		private Transform hideItem;
		private Player player;
		private bool isOpenedDingZhiChengHao;
		private bool isActived;
		private string yuanLiValue;
		private string dingZhiChengHaoValue;

		protected override bool IsReturnable { get => true; }

		protected override void StartCore()
		{
			yuanLiText = GetChildComponent<Text>("TextCount");
			dingZhiChengHaoText = GetChildComponent<Text>("TextChengHao");
			chengHaoInputField = GetChildComponent<InputField>("InputFieldChenHao");
			qiYuanButton = GetChildComponent<Button>("ButtonQiYuan");
			dingZhiChengHaoButton = GetChildComponent<Button>("ButtonDingZhi");
			jiHuoButton = GetChildComponent<Button>("ButtonJiHuo");
			hideItem = GetChildComponent<Transform>("HideItem");
			player = Global.Player;
			yuanLiValue = ((int)player.YuanLi.Total).ToString();
			// A custom title is allowed while Total is at least 1 and UsedCount is below Total's
			// whole part: Total 2.7 with UsedCount 2 gives 2 < 2, so it stays locked.
			isOpenedDingZhiChengHao = player.YuanLi.Total >= 1 && player.DingZhiChengHao.UsedCount < (int)player.YuanLi.Total;
			chengHaoInputField.characterLimit = 4;
			chengHaoInputField.text = string.Empty;
			// Keeps the prefab's text as the value when Total is below 1.
			dingZhiChengHaoValue = dingZhiChengHaoText.text;
			if (player.YuanLi.Total >= 1) {
				dingZhiChengHaoValue = player.GetDingZhiChengHao(true);
			}
			isActived = player.DingZhiChengHao.IsActived;
			// The activate button appears only once a custom title string exists.
			jiHuoButton.gameObject.SetActive(!string.IsNullOrEmpty(player.DingZhiChengHao.ChengHao));
			jiHuoButton.onClick.AddListener(JiHuoDingZhiChengHaoButtonClick);
			dingZhiChengHaoButton.onClick.AddListener(DingZhiChengHaoButtonClick);
			qiYuanButton.onClick.AddListener(QiYuanButtonClick);
			MessageCenter.AddMsgListener("YuanLiChanged", YuanLiChanged);
			MessageCenter.AddMsgListener("DingZhiChengHaoChanged", DingZhiChengHaoChanged);
			MessageCenter.AddMsgListener("DingZhiChengHaoStatusChanged", DingZhiChengHaoStatusChanged);
		}

		protected override void DestroyCore()
		{
			MessageCenter.RemoveMsgListener("YuanLiChanged", YuanLiChanged);
			MessageCenter.RemoveMsgListener("DingZhiChengHaoChanged", DingZhiChengHaoChanged);
			MessageCenter.RemoveMsgListener("DingZhiChengHaoStatusChanged", DingZhiChengHaoStatusChanged);
		}

		protected override void UpdateCore()
		{
			// The hidden item is shown while custom titles are locked.
			hideItem.gameObject.SetActive(!isOpenedDingZhiChengHao);
			yuanLiText.text = yuanLiValue;
			dingZhiChengHaoText.text = dingZhiChengHaoValue;
			// Reads 隐藏 while the custom title is active and 激活 otherwise.
			jiHuoButton.GetChildComponent<Text>("Text").text = isActived ? "隐藏" : "激活";
			NeedUpdate = false;
		}

		private void YuanLiChanged(object obj)
		{
			yuanLiValue = ((int)player.YuanLi.Total).ToString();
			// Here the unlock flag follows YuanLi.Available alone.
			isOpenedDingZhiChengHao = player.YuanLi.Available >= 1;
			NeedUpdate = true;
		}

		private void DingZhiChengHaoChanged(object obj)
		{
			isOpenedDingZhiChengHao = player.YuanLi.Total >= 1 && player.DingZhiChengHao.UsedCount < (int)player.YuanLi.Total;
			if (player.YuanLi.Total >= 1) {
				dingZhiChengHaoValue = player.GetDingZhiChengHao(true);
			}
			jiHuoButton.gameObject.SetActive(!string.IsNullOrEmpty(player.DingZhiChengHao.ChengHao));
			NeedUpdate = true;
		}

		private void DingZhiChengHaoStatusChanged(object obj)
		{
			isActived = player.DingZhiChengHao.IsActived;
			NeedUpdate = true;
		}

		private void DingZhiChengHaoButtonClick()
		{
			var isEnabled = player.YuanLi.Total >= 1 && player.DingZhiChengHao.UsedCount < (int)player.YuanLi.Total;
			if (!isEnabled) {
				MessageManager.AddMessage("当前愿力不足以进行定制称号");
			}
			else {
				var chengHao = chengHaoInputField.text;
				// Checks run in order: empty, contains a space, longer than 4 characters, which
				// matches the input field's characterLimit.
				if (string.IsNullOrEmpty(chengHao)) {
					UIManager.ShowNormalDialog("定制称号不能为空");
				}
				else if (chengHao.Contains(" ")) {
					UIManager.ShowNormalDialog("定制称号不能包含空格");
				}
				else if (chengHao.Length > 4) {
					UIManager.ShowNormalDialog("定制称号长度不能超过4个字符");
				}
				else {
					CharactorManager.DingZhiChengHao(chengHao);
				}
			}
		}

		private void JiHuoDingZhiChengHaoButtonClick()
		{
			var isEnabled = player.YuanLi.Total >= 1 && !string.IsNullOrEmpty(player.DingZhiChengHao.ChengHao);
			if (!isEnabled) {
				MessageManager.AddMessage("激活定制称号失败");
				return;
			}
			// Sends 0 when the title is active and 1 otherwise, so each click toggles it.
			CharactorManager.JiHuoDingZhiChengHao(player.DingZhiChengHao.IsActived ? 0 : 1);
		}

		private void QiYuanButtonClick()
		{
			MessageManager.AddMessage("该功能暂时并未开启");
		}
	}
}
