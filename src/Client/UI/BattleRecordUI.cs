/*
 * Replays a finished battle held in BattleResponseModel, which has to be assigned before StartCore
 * runs. StartCore reads both max HP values from the colon-separated member strings, builds the two
 * display names and draws the starting HP bars. UpdateCore then plays one record per elapsed
 * second, and UpdateBattleLogs deducts that record's damage from the running HP fields before
 * UpdateCore redraws them. A kill on the last record opens the rewards UI, and the close button
 * stays blocked until the playback timer ends or 20 seconds have passed.
 */
using UnityEngine.UI;

namespace DorraTec.Client.UI
{
	public class BattleRecordUI : BaseUI
	{
		#region private components
		private Button closeButton;
		private Text closeButtonText;
		#endregion

		#region left unit player
		private Text battleLeftPlayerNameText;
		private Text battleLeftPlayerBuffText;
		private Text battleLeftPlayerDieText;
		private Text battleLeftPlayerHPText;
		private Image battleLeftPlayerHPImage;
		#endregion

		#region right unit player 
		private Text battleRightPlayerNameText;
		private Text battleRightPlayerBuffText;
		private Text battleRightPlayerDieText;
		private Text battleRightPlayerHPText;
		private Image battleRightPlayerHPImage;
		#endregion

		#region battle log view
		private Text battleLogViewText;
		#endregion

		/// <summary>
		/// Countdown to the next playback tick; it is reset to 1 on every tick, so records advance
		/// once per second whatever the frame rate.
		/// </summary>
		private float roundSecond = 1f;
		/// <summary>
		/// Index of the next record to play; it keeps increasing past the last record, and the
		/// bound checks in UpdateCore stop playback there.
		/// </summary>
		private int logPointer = 0;
		private int leftPlayerMaxHP = 0;
		private int rightPlayerMaxHP = 0;
		/// <summary>
		/// Current HP is a float so the bar fill divides as floats: 150 of 300 gives 0.5, where
		/// integer division would give 0.
		/// </summary>
		private float leftPlayerCurrentHP = 0f;
		private float rightPlayerCurrentHP = 0f;
		private float playingRemainingTime = 2f; // 战斗结果界面至少显示2s
		/// <summary>
		/// Seconds since the screen started; from 20 onward the close button reads as skip and is
		/// no longer blocked.
		/// </summary>
		private float playingTime = 0f;
		private string leftPlayerName;
		private string rightPlayerName;
		#region public fields
		/// <summary>
		/// Members[0] is shown on the left as the attacker and Members[1] on the right as the
		/// defender; Records are played in list order.
		/// </summary>
		public Data.BattleResponseModel BattleResponseModel;
		#endregion

		protected override void StartCore()
		{
			closeButtonText = GetChildComponent<Text>("PanelLower/ButtonClose/Text");
			closeButton = GetChildComponent<Button>("PanelLower/ButtonClose");
			closeButton.onClick.AddListener(CloseButtonClick);

			// 攻击方 - 左方
			battleLeftPlayerNameText = GetChildComponent<Text>("ScrollViewAttacker/Viewport/Content/BattleUnitLeft/TextName");
			battleLeftPlayerBuffText = GetChildComponent<Text>("ScrollViewAttacker/Viewport/Content/BattleUnitLeft/TextEffect");
			battleLeftPlayerDieText = GetChildComponent<Text>("ScrollViewAttacker/Viewport/Content/BattleUnitLeft/TextDie");
			battleLeftPlayerHPText = GetChildComponent<Text>("ScrollViewAttacker/Viewport/Content/BattleUnitLeft/PanelHP/ImageBg/TextPH");
			battleLeftPlayerHPImage = GetChildComponent<Image>("ScrollViewAttacker/Viewport/Content/BattleUnitLeft/PanelHP/ImageBg/ImageProcess");

			// 防御方 - 右方
			battleRightPlayerNameText = GetChildComponent<Text>("ScrollViewDefender/Viewport/Content/BattleUnitRight/TextName");
			battleRightPlayerBuffText = GetChildComponent<Text>("ScrollViewDefender/Viewport/Content/BattleUnitRight/TextEffect");
			battleRightPlayerDieText = GetChildComponent<Text>("ScrollViewDefender/Viewport/Content/BattleUnitRight/TextDie");
			battleRightPlayerHPText = GetChildComponent<Text>("ScrollViewDefender/Viewport/Content/BattleUnitRight/PanelHP/ImageBg/TextPH");
			battleRightPlayerHPImage = GetChildComponent<Image>("ScrollViewDefender/Viewport/Content/BattleUnitRight/PanelHP/ImageBg/ImageProcess");

			// 战斗日志
			battleLogViewText = GetChildComponent<Text>("LogView/Image/TextBattleLog");
			battleLogViewText.text = string.Empty;
			// Field 2 of each member is parsed as max HP and field 3 of the defender as its
			// ZhongZu id; int.Parse throws on a non-numeric field.
			var attacker = BattleResponseModel.Members[0].Split(':'); // 0:name:maxhp:zhongzuId
			var defender = BattleResponseModel.Members[1].Split(':');
			leftPlayerCurrentHP = leftPlayerMaxHP = int.Parse(attacker[2]);
			rightPlayerCurrentHP = rightPlayerMaxHP = int.Parse(defender[2]);
			// The left name comes from Global.Player rather than attacker[1], prefixed with the
			// ZhongZu name and a middle dot when the player's ZhongZu id is positive.
			leftPlayerName = Global.Player.ZhongZu != null && Global.Player.ZhongZu.Id > 0 ? Data.GameData.Instance.ZhongZus.Find(z => z.Id == Global.Player.ZhongZu.Id).Name + "·" + Global.Player.Name : Global.Player.Name;
			var zhongZu = Data.GameData.Instance.ZhongZus.Find(z => z.Id == int.Parse(defender[3]));
			rightPlayerName = zhongZu == null ? defender[1] : zhongZu.Name + "·" + defender[1];
			// 左方玩家
			battleLeftPlayerNameText.text = leftPlayerName;
			battleLeftPlayerBuffText.gameObject.SetActive(false);
			battleLeftPlayerDieText.gameObject.SetActive(false);
			battleLeftPlayerHPText.text = string.Format("{0}/{1}", leftPlayerCurrentHP, leftPlayerMaxHP);
			battleLeftPlayerHPImage.fillAmount = leftPlayerCurrentHP / leftPlayerMaxHP;

			// 右方玩家
			battleRightPlayerNameText.text = rightPlayerName;
			battleRightPlayerBuffText.gameObject.SetActive(false);
			battleRightPlayerDieText.gameObject.SetActive(false);
			battleRightPlayerHPText.text = string.Format("{0}/{1}", rightPlayerCurrentHP, rightPlayerMaxHP);
			battleRightPlayerHPImage.fillAmount = rightPlayerCurrentHP / rightPlayerMaxHP;

			// Playback time is the 2-second minimum plus one second per record: 5 records give 7,
			// shown as 退出(7s).
			playingRemainingTime += BattleResponseModel.Records.Count;
			closeButtonText.text = "退出" + (playingRemainingTime > 0 ? "(" + (int)playingRemainingTime + "s)" : "");
		}

		protected override void UpdateCore()
		{
			roundSecond -= UnityEngine.Time.deltaTime;
			playingRemainingTime -= UnityEngine.Time.deltaTime;
			playingTime += UnityEngine.Time.deltaTime;
			if (roundSecond <= 0) {
				// Before 20 seconds, or once the timer has run out, the label shows exit plus the
				// whole seconds left; at playingTime 21 with 3 seconds left it reads 跳过 instead.
				closeButtonText.text = playingTime < 20 || playingRemainingTime <= 0 ? "退出" + (playingRemainingTime > 0 ? "(" + (int)playingRemainingTime + "s)" : "") : "跳过";
				roundSecond = 1f;
				var record = BattleResponseModel.Records;
				// UpdateBattleLogs has to run first because it lowers the current HP fields that
				// the next four lines draw.
				if (logPointer < record.Count) {
					battleLogViewText.text = UpdateBattleLogs(record[logPointer]);
					battleLeftPlayerHPText.text = string.Format("{0}/{1}", leftPlayerCurrentHP, leftPlayerMaxHP);
					battleRightPlayerHPText.text = string.Format("{0}/{1}", rightPlayerCurrentHP, rightPlayerMaxHP);
					battleLeftPlayerHPImage.fillAmount = leftPlayerCurrentHP / leftPlayerMaxHP;
					battleRightPlayerHPImage.fillAmount = rightPlayerCurrentHP / rightPlayerMaxHP;
				}
				// AttackerId 0 means the left side struck, so a kill marks the right side dead;
				// the rewards only open when the killing record is the last one.
				if (logPointer < record.Count && record[logPointer].Killed == 1) {
					// 显示死亡状态
					if (record[logPointer].AttackerId == 0) {
						battleRightPlayerHPText.text = string.Format("0/{0}", rightPlayerMaxHP);
						battleRightPlayerHPImage.fillAmount = 0f;
						battleRightPlayerDieText.gameObject.SetActive(true);
					}
					else {
						battleLeftPlayerHPText.text = string.Format("0/{0}", leftPlayerMaxHP);
						battleLeftPlayerHPImage.fillAmount = 0f;
						battleLeftPlayerDieText.gameObject.SetActive(true);
					}
					if (logPointer + 1 == record.Count) { // 战斗结果
						DisplayBattleResult();
					}
				}
				logPointer++; // 游标递增
				if (playingRemainingTime <= 0) {
					NeedUpdate = false;
				}
			}
		}

		/// <summary>
		/// Rewards are set on the ShiDaoRewardsUI before it is started and shown, so it starts with
		/// this battle's data.
		/// </summary>
		private void DisplayBattleResult()
		{
			var shidaoRewardsUI = UIManagerAdaptor.LoadUI<ShiDaoRewardsUI>();
			shidaoRewardsUI.SetRewards(BattleResponseModel);
			shidaoRewardsUI.Start();
			UIManager.ShowIUI(shidaoRewardsUI);
		}

		/// <summary>
		/// leftName and rightName mean actor and target, not screen sides: when AttackerId is not 0
		/// the right player acts. Damage is taken from the target and clamped at zero, so 30 HP hit
		/// for 50 becomes 0.
		/// </summary>
		private string UpdateBattleLogs(Data.BattleRecord record)
		{
			var sb = new System.Text.StringBuilder();
			string leftName;
			string rightName;
			var damage = record.Damage;
			if (record.AttackerId == 0) {
				leftName = Data.Helper.GetColoredText(battleLeftPlayerNameText.text, Data.Colors.Orange);
				rightName = Data.Helper.GetColoredText(battleRightPlayerNameText.text, Data.Colors.Green);
				rightPlayerCurrentHP -= damage;
				rightPlayerCurrentHP = rightPlayerCurrentHP < 0 ? 0 : rightPlayerCurrentHP;
			}
			else {
				leftName = Data.Helper.GetColoredText(battleRightPlayerNameText.text, Data.Colors.Green);
				rightName = Data.Helper.GetColoredText(battleLeftPlayerNameText.text, Data.Colors.Orange);
				leftPlayerCurrentHP -= damage;
				leftPlayerCurrentHP = leftPlayerCurrentHP < 0 ? 0 : leftPlayerCurrentHP;
			}
			// Stays empty for types other than Normal and Crit; Dodge gets its own sentence below.
			var damageType = string.Empty;
			switch (record.DamageType) {
				case Data.DamageType.Normal:
					damageType = Data.Helper.GetColoredText("普通攻击", Data.Colors.Blue);
					break;
				case Data.DamageType.Crit:
					damageType = Data.Helper.GetColoredText("暴击", Data.Colors.Red);
					break;
			}
			if (record.DamageType == Data.DamageType.Dodge) {
				sb.AppendFormat("{1}使用{2}，成功躲避{0}发起的攻击", leftName, rightName, Data.Helper.GetColoredText("闪避", Data.Colors.Blue));
			}
			else {
				sb.AppendFormat("{0}对{1}发动了一次{2}，造成了{3}点伤害", leftName, rightName, damageType, Data.Helper.GetColoredText(damage.ToString(), Data.Colors.Red));
			}
			// The newest line goes on top; the first call joins onto the empty log text, which
			// leaves a trailing line break.
			return string.Join("\r\n", sb.ToString(), battleLogViewText.text);
		}

		private void CloseButtonClick()
		{
			// Leaving is refused while playback time remains and fewer than 20 seconds have
			// passed.
			if (playingRemainingTime > 0 && playingTime < 20) {
				MessageManager.AddMessage("战斗尚未结束，不能逃离战斗，请继续战斗");
				return;
			}
			// A skip before the last record has played opens the rewards directly.
			if (playingTime >= 20 && playingRemainingTime > 0 && logPointer < BattleResponseModel.Records.Count) {
				DisplayBattleResult();
			}
			UIManager.HideIUI(this);
		}
	}
}
