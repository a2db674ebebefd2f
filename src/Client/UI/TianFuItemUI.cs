/*
 * Draws one talent row and handles its upgrade and activate buttons. StartCore reads the talent's
 * configuration passed under the key "tianFuData" and looks up the player's own item with the same
 * Id. When no such item exists, HideItem is shown and the prefab texts are kept. Display strings
 * are computed into fields and copied to the Text components in UpdateCore. The "UpgradeTianFu"
 * message recomputes them, and "ActiveTianFuStatusChanged" restarts a one-second countdown on the
 * activate button while the switch cooldown runs. The costs checked in UpgradeButtonClick and
 * shown by GetUpgradeCost use the same formulas.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using DorraTec.Data;
using DorraTec.Client.Network;
using DorraTec.Client.Managers;

namespace DorraTec.Client.UI
{
    public class TianFuItemUI : BaseUI
    {
        private Text nameText;
        private Text countText;
        private Text useText;
        private Text typeText;
        private Text buffText;
        private Text costText;
        private Button upgradeButton;
        private Button activeButton;
        private Transform hideTransform;
        private ZhongZuTianFuData tianFuData;
        private Player player;
        /// <summary>
        /// The player's own item for this talent, or null when the player lacks it; the button
        /// handlers do nothing while it is null.
        /// </summary>
        private TianFuItem currentTianFu;

        /// <summary>
        /// Start out holding the prefab texts and are replaced by computed strings; typeValue keeps
        /// the prefab text because nothing here assigns it again.
        /// </summary>
        private string nameValue;
        private string countValue;
        private string useValue;
        private string typeValue;
        private string buffValue;
        private string costValue;
        /// <summary>
        /// The activate button's original label, put back when the countdown ends.
        /// </summary>
        private string activeButtonText;


        protected override void StartCore()
        {
            nameText = GetChildComponent<Text>("TextName");
            countText = GetChildComponent<Text>("TextCount");
            useText = GetChildComponent<Text>("TextUse");
            typeText = GetChildComponent<Text>("TextType");
            buffText = GetChildComponent<Text>("TextBuff");
            costText = GetChildComponent<Text>("TextCost");
            upgradeButton = GetChildComponent<Button>("ButtonAction");
            activeButton = GetChildComponent<Button>("ButtonUse");
            hideTransform = GetChildComponent<Transform>("HideItem");

            upgradeButton.onClick.AddListener(UpgradeButtonClick);
            activeButton.onClick.AddListener(ActiveButtonClick);

            nameValue = nameText.text;
            countValue = countText.text;
            useValue = useText.text;
            typeValue = typeText.text;
            buffValue = buffText.text;
            costValue = costText.text;
            activeButtonText = activeButton.GetChildComponent<Text>("Text").text;

            // Set by the parent before StartCore runs; TianFuUI passes each configured talent
            // under this key.
            tianFuData = Get<ZhongZuTianFuData>("tianFuData");
            player = Global.Player;

            currentTianFu = player.TianFu.Items.Find(t => t.Id == tianFuData.Id);

            if (currentTianFu == null)
            {
                hideTransform.gameObject.SetActive(true);
            }
            else
            {
                nameValue = GetTianFuPinJie(currentTianFu.Level);
                useValue = tianFuData.Description;
                countValue = GetTianFuCount();
                buffValue = GetTianFuBuff();
                costValue = GetUpgradeCost();
            }

            activeButton.gameObject.SetActive(player.TianFu.ActiveId != tianFuData.Id);

            // Called once by hand to set button visibility and start the countdown if a cooldown
            // is still running.
            ActiveTianFuStatusChanged(null);

            // 当前天赋激活状态有变化
            MessageCenter.AddMsgListener("ActiveTianFuStatusChanged", ActiveTianFuStatusChanged);
            // 天赋升级情况
            MessageCenter.AddMsgListener("UpgradeTianFu", UpgradeTianFu);
        }

        protected override void DestroyCore()
        {
            // 清除天赋激活状态变更时触发的消息
            MessageCenter.RemoveMsgListener("ActiveTianFuStatusChanged", ActiveTianFuStatusChanged);
            // 清除天赋升级的消息
            MessageCenter.RemoveMsgListener("UpgradeTianFu", UpgradeTianFu);
        }

        protected override void UpdateCore()
        {
            nameText.text = nameValue;
            countText.text = countValue;
            useText.text = useValue;
            typeText.text = typeValue;
            buffText.text = buffValue;
            costText.text = costValue;

            NeedUpdate = false;
        }

        /// <summary>
        /// Recomputes every string from currentTianFu.Level as it stands when the message arrives.
        /// </summary>
        private void UpgradeTianFu(object obj)
        {
            // 计算升级后的数据
            nameValue = GetTianFuPinJie(currentTianFu.Level);
            useValue = tianFuData.Description;
            countValue = GetTianFuCount();
            buffValue = GetTianFuBuff();
            costValue = GetUpgradeCost();
            NeedUpdate = true;
        }

        private void ActiveTianFuStatusChanged(object obj)
        {
            activeButton.gameObject.SetActive(player.TianFu.ActiveId != tianFuData.Id);

            // The switch interval minus the time since the last activation, divided by 1000. For
            // example, an interval of 60000 after 15000 gives 45. The countdown starts only for a
            // positive result.
            long coolDown = GameData.Instance.CommonConfig.ChangeTianFuInterval;
            long intervalTime = Utility.GetTimestamp() - player.TianFu.LastActiveTimestamp;
            coolDown = (coolDown - intervalTime) / 1000;

            if (coolDown > 0)
            {
                // Repeats UpdateButtonTime every second under the name "updateButton", which
                // RemoveRepeat uses to stop it.
                AddRepeat("updateButton", UpdateButtonTime, 1.0f);
            }

            NeedUpdate = true;
        }

        private void UpdateButtonTime()
        {
            long coolDown = GameData.Instance.CommonConfig.ChangeTianFuInterval;
            long intervalTime = Utility.GetTimestamp() - player.TianFu.LastActiveTimestamp;
            coolDown = (coolDown - intervalTime) / 1000;

            // Integer division truncates toward zero, so remaining values from -999 to 999 all
            // give 0; the countdown stops only once the result is negative.
            if (coolDown < 0)
            {
                activeButton.GetChildComponent<Text>("Text").text = activeButtonText;

                RemoveRepeat("updateButton");

                CharactorManager.CheckLocationZhongZuStatus();
            }
            else
            {
                // While the result is 0 or more, the label shows the formatted remaining time.
                activeButton.GetChildComponent<Text>("Text").text = Global.GetTimeFormat(coolDown);
            }
        }

        private void UpgradeButtonClick()
        {
            if (currentTianFu != null)
            {
                // 信息查验
                int costTianFuDian = 1;
                // Cost of the next level: 1 talent point, 7 DaoXin and 56 DunWu per level. From
                // level 3 that is 28 DaoXin and 224 DunWu, matching GetUpgradeCost.
                int costDaoXin = (currentTianFu.Level + 1) * 7;
                int costDunWu = (currentTianFu.Level + 1) * 56;

                // 当前位面已升满级
                if (currentTianFu.Level / 8 >= ((player.Level - 401) / 100) + 1 || currentTianFu.Level >= 72)
                {
                    MessageManager.AddMessage("此天赋在当前位面已满级", Colors.Red);
                }
                // 升级所需天赋点不足
                else if (player.TianFu.AvailableTianFuDian < costTianFuDian)
                {
                    MessageManager.AddMessage("天赋点不足", Colors.Red);
                }
                // 升级所需道心不足
                else if (player.DaoXin.TotalCount < costDaoXin)
                {
                    MessageManager.AddMessage("道心不足", Colors.Red);
                }
                // 升级所需顿悟点不足
                else if (player.DunWuDian < costDunWu)
                {
                    MessageManager.AddMessage("顿悟点不足", Colors.Red);
                }
                else
                    CharactorManager.UpgradeTianFu(currentTianFu.Id);
            }
        }

        private void ActiveButtonClick()
        {
            if (currentTianFu != null)
            {
                long coolDown = GameData.Instance.CommonConfig.ChangeTianFuInterval;
                long intervalTime = Utility.GetTimestamp() - player.TianFu.LastActiveTimestamp;
                coolDown = (coolDown - intervalTime) / 1000;

                // Uses the same truncated seconds as the countdown, so activation needs a negative
                // result; a result of 0 shows the wait message with the time.
                if (coolDown < 0)
                {
                    CharactorManager.ActiveTianFu(currentTianFu.Id);
                }
                else
                {
                    MessageManager.AddMessage(string.Format("请道友 \"{0}\" 再尝试切换天赋", Global.GetTimeFormat(coolDown)), Colors.Red);
                }
            }
        }

        private string GetTianFuPinJie(int level)
        {
            int colorIndex = 0;
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("【");

            // Grade is (level-1)/8. Levels 1–8 give 一 with color 1, 9–16 give 二, and 73–80 give 十.
            // Level 0 also gives 一, because -1/8 truncates to 0. Above 80 no numeral is added and
            // the color index stays 0.
            switch ((level - 1) / 8)
            {
                case 0:
                    strBuilder.Append("一");
                    colorIndex = 1;
                    break;
                case 1:
                    strBuilder.Append("二");
                    colorIndex = 2;
                    break;
                case 2:
                    strBuilder.Append("三");
                    colorIndex = 3;
                    break;
                case 3:
                    strBuilder.Append("四");
                    colorIndex = 4;
                    break;
                case 4:
                    strBuilder.Append("五");
                    colorIndex = 5;
                    break;
                case 5:
                    strBuilder.Append("六");
                    colorIndex = 6;
                    break;
                case 6:
                    strBuilder.Append("七");
                    colorIndex = 7;
                    break;
                case 7:
                    strBuilder.Append("八");
                    colorIndex = 8;
                    break;
                case 8:
                    strBuilder.Append("九");
                    colorIndex = 9;
                    break;
                case 9:
                    strBuilder.Append("十");
                    colorIndex = 10;
                    break;
            }

            strBuilder.Append("阶】");

            return Helper.GetColoredText(tianFuData.Name + " " + strBuilder.ToString(), colorIndex);
        }

        private string GetUpgradeCost()
        {
            // Shows the cost of going from the current level to the next; the formulas must stay
            // equal to those in UpgradeButtonClick.
            int nextLevel = currentTianFu.Level + 1;
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.AppendLine("升级消耗 ");
            strBuilder.AppendFormat("天赋点 {0}", 1);
            strBuilder.AppendLine();
            strBuilder.AppendFormat("道心 {0}", nextLevel * 7);
            strBuilder.AppendLine();
            strBuilder.AppendFormat("顿悟点 {0}", nextLevel * 56);
            return strBuilder.ToString();
        }

        private string GetTianFuBuff()
        {
            string name = GetPropertyName(tianFuData.Property);
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(name);
            strBuilder.Append(" +");
            // The bonus is the level plus 10 percent, and the next line adds one more. At level 5
            // the text reads +15% and next level +16%.
            strBuilder.Append(currentTianFu.Level + 10);
            strBuilder.AppendLine("%");
            strBuilder.Append("下一级 ");
            strBuilder.Append(name);
            strBuilder.Append(" +");
            strBuilder.Append(currentTianFu.Level + 1 + 10);
            strBuilder.AppendLine("%");

            return strBuilder.ToString();
        }

        private string GetPropertyName(int id)
        {
            // Property ids outside these six give an empty name, so the text shows only " +N%".
            switch ((AttributeType)id)
            {
                case AttributeType.Attack:
                    return "攻击";
                case AttributeType.Defense:
                    return "防御";
                case AttributeType.HP:
                    return "血量";
                case AttributeType.Crit:
                    return "暴击";
                case AttributeType.Dodge:
                    return "闪避";
                case AttributeType.Speed:
                    return "速度";
            }

            return string.Empty;
        }

        private string GetTianFuCount()
        {
            StringBuilder strBuilder = new StringBuilder();
            // Progress within the current block of 8. Level 0 gives 0/8, level 9 gives 1/8, and
            // level 16 gives 8/8 instead of 0/8.
            strBuilder.Append((currentTianFu.Level == 0 || currentTianFu.Level % 8 != 0) ? currentTianFu.Level % 8 : 8);
            strBuilder.Append("/");
            strBuilder.Append("8");
            return strBuilder.ToString();
        }
    }
}
