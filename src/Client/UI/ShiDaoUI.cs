/*
 * Drives the ShiDao screen: it shows JiFen, the BiShi count against the daily limit and a text
 * battle log, and it sends BiShi and TiaoZhan requests through CharactorManager. Results come back
 * as BATTLE messages, which update local counts and open a BattleRecordUI; JiFenChanged messages
 * rebuild the log. Handlers change only the cached strings biShiCount and shiDaoLog and set
 * NeedUpdate, and UpdateCore copies them into the Text fields.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using DorraTec.Data;
using DorraTec.Client.Managers;

namespace DorraTec.Client.UI
{
    public class ShiDaoUI : BaseUI
    {
        Text shiDaoLocationNameText;
        Text biShiCountText;
        Text jiFenText;
        Text shiDaoLogText;

        Button biShiButton;
        InputField userNameText;
        Button tiaoZhanButton;

        /// <summary>
        /// These cached display strings are written by the handlers and copied to the Text fields
        /// only in UpdateCore.
        /// </summary>
        string biShiCount;
        string shiDaoLog;

        protected override bool IsReturnable => true;

        protected override void StartCore()
        {
            shiDaoLocationNameText = GetChildComponent<Text>("Header/TextName");
            biShiCountText = GetChildComponent<Text>("PanelSuiJiShiDao/TextCount");
            biShiButton = GetChildComponent<Button>("PanelSuiJiShiDao/ButtonSuiJi");
            biShiButton.onClick.AddListener(BiShiButtonClick);

            userNameText = GetChildComponent<InputField>("InputFieldUserName");
            tiaoZhanButton = GetChildComponent<Button>("ButtonTiaoZhang");
            tiaoZhanButton.onClick.AddListener(TiaoZhanButtonClick);

            jiFenText = GetChildComponent<Text>("PanelGuDingShiDao/TextTianDao");
            shiDaoLogText = GetChildComponent<Text>("TextShiDaoLog");

            jiFenText.text = Global.Player.ShiDao.JiFen.ToString();
            // The header text serves as a format template for the current location's name. It is
            // formatted once here, so the placeholder is gone afterwards.
            shiDaoLocationNameText.text = string.Format(shiDaoLocationNameText.text, GameData.Instance.Locations.Find (l => l.Id == Global.Player.GetLocation ()).Name);
            // For example, 2 battles used with a daily limit of 5 gives "2/5".
            biShiCount = string.Format("{0}/{1}", Global.Player.ShiDao.ShiDaoCount, GameData.Instance.CommonConfig.DailyShiDaoCount);

            MessageCenter.AddMsgListener("JiFenChanged", JiFenChanged);
            MessageCenter.AddMsgListener("BATTLE", BattleCallback);
            CharactorManager.CheckDaoHangWuDaoStatus();

            // The log is built at start and on each JiFenChanged, not on every update.
            BuildShiDaoLog();
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("JiFenChanged", JiFenChanged);
            MessageCenter.RemoveMsgListener("BATTLE", BattleCallback);
        }

        protected override void UpdateCore()
        {
            jiFenText.text = Global.Player.ShiDao.JiFen.ToString();
            biShiCountText.text = biShiCount;
            shiDaoLogText.text = shiDaoLog;
            NeedUpdate = false;
        }

        void JiFenChanged(object obj)
        {
            BuildShiDaoLog();
            NeedUpdate = true;
        }

        void BiShiButtonClick()
        {
            // Test-group players bypass the daily limit. Otherwise the request is sent only while
            // the used count is below DailyShiDaoCount; at or above it the dialog is shown
            // instead.
            if (Global.Player.ShiDao.ShiDaoCount < GameData.Instance.CommonConfig.DailyShiDaoCount || Global.Player.IsTestGroup)
            {
                CharactorManager.BiShi();
            }
            else
            {
                UIManager.ShowNormalDialog("当日比试机会已用完，道友请潜心修炼，下次越战越勇", DialogButtons.OK, null);
            }
        }

        void TiaoZhanButtonClick()
        {
            // The TiaoZhan count is checked against the same DailyShiDaoCount config value. The
            // opponent name is taken from the input field as typed.
            if (Global.Player.ShiDao.TiaoZhanCount < GameData.Instance.CommonConfig.DailyShiDaoCount || Global.Player.IsTestGroup)
            {
                CharactorManager.ShiDaoTiaoZhan(userNameText.text);
            }
            else
            {
                UIManager.ShowNormalDialog("当日挑战机会已用完，请道友百年后再来", DialogButtons.OK, null);
            }
        }

        void BattleCallback(object obj)
        {
            // The message payload must be a BattleResponseModel. The record UI is created before
            // the switch but shown only for BiShi and TiaoZhanNormal.
            var result = ((BattleResponseModel)obj);
            var ui = UIManagerAdaptor.LoadUI<BattleRecordUI>();

            switch (result.BattleType)
            {
                case BattleResultType.None:
                    UIManager.ShowNormalDialog("暂无合适的对手可以比试，请道友稍后再来" , DialogButtons.OK, null);
                    break;
                case BattleResultType.NoCount:
                    UIManager.ShowNormalDialog("当日试道次数已用完，请道友百年后再来" , DialogButtons.OK, null);
                    break;
                case BattleResultType.BiShi:
                    // The counter is bumped locally and the cached "used/limit" string rebuilt
                    // here, because UpdateCore only copies biShiCount.
                    Global.Player.ShiDao.ShiDaoCount++;
                    biShiCount = string.Format("{0}/{1}", Global.Player.ShiDao.ShiDaoCount, GameData.Instance.CommonConfig.DailyShiDaoCount);
                    ui.BattleResponseModel = result;
                    // The record UI gets its BattleResponseModel and is started before it is
                    // shown.
                    ui.Start();
                    UIManager.ShowIUI(ui);
                    break;
                case BattleResultType.TiaoZhanNormal:
                    Global.Player.ShiDao.TiaoZhanCount++;
                    ui.BattleResponseModel = result;
                    ui.Start();
                    UIManager.ShowIUI(ui);
                    break;
            }

            // Every result, including types not listed in the switch, flags a refresh.
            NeedUpdate = true;
        }

        void BuildShiDaoLog()
        {
            Player localPlayer = Global.Player;
            StringBuilder log = new StringBuilder();
            // Walks BattleLog from the last entry to the first, so the newest battle appears at
            // the top.
            for (int i = Global.Player.ShiDao.BattleLog.Count - 1; i >= 0; --i)
            {
                ShiDaoLog slog = Global.Player.ShiDao.BattleLog[i];
                int age = Helper.GetAgeInYears(slog.Age);

                // There are six message variants: win or loss, crossed with the player's level
                // being above, equal to or below the enemy's. Unequal cases insert the level gap
                // as a positive number; for example, player level 8 against enemy level 5 gives 8
                // - 5 = 3.
                if (!slog.IsWinner)
                {
                    if (localPlayer.Level > slog.EnemeyLevel)
                    {
                        // Placeholders {7} and {8} both receive Colors.Green. The same-level
                        // variants drop the gap argument, so their colors sit at {6} and {7}.
                        log.AppendLine( string.Format("第<color={7}>{0}</color>年,<color={7}>{1}</color>第{2}次试道，经过苦苦战斗，竟然败于<color={7}>低{3}阶</color>的<color={7}>{4}</color>，获得了<color={8}>{5}{6}</color>", age, Global.Player.Name, slog.Times, localPlayer.Level - slog.EnemeyLevel, slog.EnemeyName, slog.Rewards, GetRewardsName(slog.RewardsType), Data.Colors.Green, Data.Colors.Green));
                    }
                    else if (localPlayer.Level == slog.EnemeyLevel)
                    {
                        log.AppendLine( string.Format("第<color={6}>{0}</color>年,<color={6}>{1}</color>第{2}次试道，经过苦苦战斗，略逊一筹<color={6}>同阶</color>的<color={6}>{3}</color>，获得了<color={7}>{4}{5}</color>", age, Global.Player.Name, slog.Times, slog.EnemeyName, slog.Rewards, GetRewardsName(slog.RewardsType), Data.Colors.Green, Data.Colors.Green));
                    }
                    else
                    {
                        log.AppendLine( string.Format("第<color={7}>{0}</color>年,<color={7}>{1}</color>第{2}次试道，经过一番战斗，最后遗憾败于<color={7}>高{3}阶</color>的<color={7}>{4}</color>，获得了<color={8}>{5}{6}</color>", age, Global.Player.Name, slog.Times, slog.EnemeyLevel - localPlayer.Level, slog.EnemeyName, slog.Rewards, GetRewardsName(slog.RewardsType), Data.Colors.Green, Data.Colors.Green));
                    }
                }
                else
                {
                    if (localPlayer.Level < slog.EnemeyLevel)
                    {
                        log.AppendLine( string.Format("第<color={7}>{0}</color>年,<color={7}>{1}</color>第{2}次试道，经过苦苦战斗，终于战胜了<color={7}>高{3}阶</color>的<color={7}>{4}</color>，获得了<color={8}>{5}{6}</color>", age, Global.Player.Name, slog.Times, slog.EnemeyLevel - localPlayer.Level, slog.EnemeyName, slog.Rewards, GetRewardsName(slog.RewardsType), Data.Colors.Green, Data.Colors.Green));
                    }
                    else if (localPlayer.Level == slog.EnemeyLevel)
                    {
                        log.AppendLine( string.Format("第<color={6}>{0}</color>年,<color={6}>{1}</color>第{2}次试道，经过苦苦战斗，略胜一筹<color={6}>同阶</color>的<color={6}>{3}</color>，获得了<color={7}>{4}{5}</color>", age, Global.Player.Name, slog.Times, slog.EnemeyName, slog.Rewards, GetRewardsName(slog.RewardsType), Data.Colors.Green, Data.Colors.Green));
                    }
                    else
                    {
                        log.AppendLine( string.Format("第<color={7}>{0}</color>年,<color={7}>{1}</color>第{2}次试道，经过一番战斗，轻易战胜了<color={7}>低{3}阶</color>的<color={7}>{4}</color>，获得了<color={8}>{5}{6}</color>", age, Global.Player.Name, slog.Times, localPlayer.Level - slog.EnemeyLevel, slog.EnemeyName, slog.Rewards, GetRewardsName(slog.RewardsType), Data.Colors.Green, Data.Colors.Green));
                    }
                }
            }

            // Replaces the cached log; the Text field changes on the next UpdateCore.
            shiDaoLog = log.ToString();
        }

        /// <summary>
        /// Maps a reward ResourceType to its display word; any type not listed gives an empty
        /// string.
        /// </summary>
        string GetRewardsName(ResourceType type)
        {
            string name = string.Empty;
            switch (type)
            {
                case ResourceType.DaoHang:
                    name = "道行";
                    break;
                case ResourceType.DaoXin:
                    name = "道心";
                    break;
                case ResourceType.Exp:
                    name = "经验";
                    break;
                case ResourceType.ShiDaoJiFen:
                    name = "积分";
                    break;
                case ResourceType.XianYuan:
                    name = "仙缘";
                    break;
                case ResourceType.DunWuDian:
                    name = "顿悟点";
                    break;
            }

            return name;
        }
    }
}
