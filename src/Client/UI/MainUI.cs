/*
 * Drives the main character screen: StartCore finds the child widgets, wires their buttons, builds
 * the buff list and subscribes to message-center events, and DestroyCore removes those same
 * subscriptions and disposes the three check timers. UpdateCore rewrites the name, level, age and
 * experience texts from Global.Player each time it runs, and pumps the message, analytics and ad
 * queues. Experience events restart an upgrade countdown kept in the Set/Get store and refreshed
 * once per repeat tick by UpdateButtonTime. Sweep, enlightenment and guard-task events each
 * replace a timer that later asks CharactorManager to check that task's status.
 */
using System;
using System.Text;
using System.Threading;
using DorraTec.Client.Managers;
using DorraTec.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DorraTec.Client.UI
{
    public class MainUI : BaseUI
    {
        private ProgressBarUI practiceProgress;
        private Button upgradeButton;
        private Text yellowText;
        private Text needExpText;
        private Text levelText;
        private Text expSpeedText;
        private Text totalExpText;
        private Text nameText;
        private Text ageText;
        private Button daoXinButton;
        private Button xianyuanButton;
        private Button practiceButton;
        private Button rankingButton;
        private ScrollRect buffScrollView;
        private Button jieMianButton;
        private Text totalBuffText;
        /// <summary>
        /// Each of these timers is disposed and replaced by its own Start*Status method, so at most
        /// one check per task kind is scheduled from this screen.
        /// </summary>
        private Timer fudiCheckTimer;
        private Timer daoHangCheckTimer;
        private Timer shengWangCheckTimer;
        private Text upgradeText;
        private InputField expInputField;
        private Button addExpButton;
        private InputField levelInputField;
        private InputField levelPowerField;
        private Button addLevelExpButton;
        /// <summary>
        /// Set to true near the end of StartCore, after its first UpdateCore call, so the offline
        /// message dialog is not raised while the screen is still being built.
        /// </summary>
        private bool started = false;

        protected override void StartCore()
        {
            var player = Global.Player;
            upgradeButton = this.GetChildComponent<Button>("ButtonUpgrade");
            upgradeText = this.GetChildComponent<Text>("ButtonUpgrade/Text");
            yellowText = this.GetChildComponent<Text>("TextYellow");
            practiceProgress = this.AttachUIToChild<ProgressBarUI>("ProgressBar");
            needExpText = this.GetChildComponent<Text>("PanelExpNeeds/TextValue");
            levelText = this.GetChildComponent<Text>("TextLevel");
            expSpeedText = this.GetChildComponent<Text>("PanelExpSpeed/TextValue");
            totalExpText = this.GetChildComponent<Text>("PanelTotalExp/TextValue");
            nameText = this.GetChildComponent<Text>("TextName");
            ageText = this.GetChildComponent<Text>("TextAge");
            daoXinButton = this.GetChildComponent<Button>("ButtonAd");
            xianyuanButton = this.GetChildComponent<Button>("ButtonShare");
            practiceButton = this.GetChildComponent<Button>("ButtonPractice");
            buffScrollView = this.GetChildComponent<ScrollRect>("PanelBuffAddedInformation/ScrollViewVertical");
            rankingButton = this.GetChildComponent<Button>("PanelBuffAddedInformation/ButtonRanking");
            totalBuffText = this.GetChildComponent<Text>("PanelBuffAddedInformation/TextTotalBuff");
            jieMianButton = this.GetChildComponent<Button>("ButtonJieMian");

            // These inputs and buttons live under the TestFunction group, which is only made
            // visible for test-group players further down.
            expInputField = this.GetChildComponent<InputField>("TestFunction/PanelExp/InputValue");
            addExpButton = this.GetChildComponent<Button>("TestFunction/PanelExp/ButtonAddExp");
            levelInputField = this.GetChildComponent<InputField>("TestFunction/PanelLevel/InputValueLevel");
            levelPowerField = this.GetChildComponent<InputField>("TestFunction/PanelLevel/InputValueExpPower");
            addLevelExpButton = this.GetChildComponent<Button>("TestFunction/PanelLevel/ButtonAddLevel");

            daoXinButton.onClick.AddListener(AdButtonClick);
            xianyuanButton.onClick.AddListener(XianYuanButtonClick);
            upgradeButton.onClick.AddListener(ButtonUpgradeClick);
            practiceButton.onClick.AddListener(PracticeButtonClick);
            rankingButton.onClick.AddListener(RankingButtonClick);
            jieMianButton.onClick.AddListener(JieMianClick);
            addExpButton.onClick.AddListener(AddExpButtonClick);
            addLevelExpButton.onClick.AddListener(AddLevelExpButtonClick);


            // The buff list is built once here from the buff keys present at start-up; none of the
            // handlers subscribed below rebuild it.
            BuildBuffUI();
            MessageCenter.AddMsgListener("PracticeExp", ExpPracticed);
            MessageCenter.AddMsgListener("Login", Relogin);
            MessageCenter.AddMsgListener("BuffChanged", ExpChanged);
            MessageCenter.AddMsgListener("ExpChanged", ExpChanged);
            MessageCenter.AddMsgListener("SWEEPFUDISTATUS", StartFudiStatus);
            MessageCenter.AddMsgListener("DAOHANGWUDAOSTATUS", StartDaoHangStatus);
            MessageCenter.AddMsgListener("ShouHuJinDiStatusChanged", StartShouHuJinDiStatus);


            // Stamping the practice start time before UpdateExpProgressBar is what lets that
            // method draw the bar, since it skips drawing while ExpStartTime is 0.
            Global.Player.ExpStartTime = Utility.GetTimestamp();
            var testGroup = this.GetChildComponent<Transform>("TestFunction");
            testGroup.gameObject.SetActive(Global.Player.IsTestGroup);

            UpdateExpProgressBar();
            UpdateCore();
            // Calling ExpChanged directly starts the upgrade-button countdown without waiting for
            // the first experience or buff event.
            ExpChanged(null);

            started = true;
            // Passing null is fine because the status handlers ignore their argument and read the
            // task state from Global.Player instead.
            StartFudiStatus(null);
            StartDaoHangStatus(null);
            StartShouHuJinDiStatus(null);
            UIManagerAdaptor.ApplySafeArea();
        }

        private void AddExpButtonClick()
        {
            // Convert.ToInt32 throws on text that is not a valid 32-bit integer, so the field must
            // hold plain digits.
            CharactorManager.AddExp(Convert.ToInt32(expInputField.text));
        }

        private void AddLevelExpButtonClick()
        {
            // Takes two integers, the level from one field and the experience power from the
            // other; both go through Convert.ToInt32 and follow the same parsing rule as the
            // single experience field.
            CharactorManager.AddLevel(Convert.ToInt32(levelInputField.text), Convert.ToInt32(levelPowerField.text));
        }

        /// <summary>
        /// Mirrors StartCore's subscriptions one for one and uses null-conditional Dispose because
        /// a timer only exists once its task was seen.
        /// </summary>
        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("PracticeExp", ExpPracticed);
            MessageCenter.RemoveMsgListener("Login", Relogin);
            MessageCenter.RemoveMsgListener("BuffChanged", ExpChanged);
            MessageCenter.RemoveMsgListener("ExpChanged", ExpChanged);
            MessageCenter.RemoveMsgListener("SWEEPFUDISTATUS", StartFudiStatus);
            MessageCenter.RemoveMsgListener("DAOHANGWUDAOSTATUS", StartDaoHangStatus);
            MessageCenter.RemoveMsgListener("ShouHuJinDiStatusChanged", StartShouHuJinDiStatus);
            fudiCheckTimer?.Dispose();
            daoHangCheckTimer?.Dispose();
            shengWangCheckTimer?.Dispose();
        }
        
        protected override void UpdateCore()
        {
            var player = Global.Player;

            // With at least one YuanLi point the custom title is shown, otherwise the currently
            // active title chosen by id and location.
            var dingZhiChengHao = player.YuanLi.Total >= 1 ? player.GetDingZhiChengHao(false) : player.GetActivedChengHao(player.ChengHao.ActiveId, player.ChengHao.ActiveLocation);
            var builder = new StringBuilder();
            // Each of the three texts below is built the same way: an optional coloured prefix on
            // its own line, then the main value, with the builder cleared between them.
            if (!string.IsNullOrEmpty(dingZhiChengHao))
            {
                builder.AppendLine(dingZhiChengHao);
            }

            builder.Append(player.Name);
            nameText.text = builder.ToString();

            builder.Clear();
            var lunhui = GetPlayerLunHuiName(player.LunHui.LunHuis);
            if (!string.IsNullOrEmpty(lunhui))
            {
                builder.AppendLine(lunhui);
            }

            builder.Append(player.LevelName);
            levelText.text = builder.ToString();

            builder.Clear();
            var zhongZu = player.GetPlayerZhongZu();
            if (!string.IsNullOrEmpty(zhongZu))
            {
                builder.AppendLine(zhongZu);
            }

            builder.Append(player.AgeInYears);
            ageText.text = builder.ToString();

            builder.Clear();
            // The same green display format is used for the experience still needed, the gain
            // speed and the current total.
            needExpText.text = Global.GetExpDisplayString(player.Exp.UpgradeExp, Colors.Green, 0);
            expSpeedText.text = Global.GetExpDisplayString(player.Exp.Speed, Colors.Green, 0);
            totalExpText.text = Global.GetExpDisplayString(player.Exp.CurrentExp, Colors.Green, 0);
            totalBuffText.text = string.Format("总加成 {0}", player.Exp.SpeedBuffString);

            MessageManager.ProcessMessages();
            AnalysisAdaptor.ExecuteEvents();
            AdAdaptor.ProcessAd();

            // The message is blanked after showing so the dialog appears once per message.
            if (!string.IsNullOrEmpty(Global.OfflineMessage) && started)
            {
                UIManager.ShowNormalDialog(Global.OfflineMessage);
                Global.OfflineMessage = "";
            }
        }

        /// <summary>
        /// Finds the highest id among the player's reincarnations and returns that entry's name
        /// coloured with its colour. For example [2, 5, 3] gives 5's name. An empty list leaves
        /// maxLunHui at -1, and when no config entry matches the id the result is an empty string,
        /// so no prefix line is added.
        /// </summary>
        private string GetPlayerLunHuiName(System.Collections.Generic.List<int> lunHuis)
        {
            string lunhui = string.Empty;
            int maxLunHui = -1;
            foreach (var item in lunHuis)
            {
                //全部轮回采用最高品阶的轮回颜色
                if (maxLunHui < item)
                {
                    maxLunHui = item;
                }
            }

            var lunHuiData = GameData.Instance.LunHuis.Find(l => l.Id == maxLunHui);
            if (lunHuiData != null)
            {
                lunhui = Helper.GetColoredText(lunHuiData.Name, lunHuiData.ColorId);
            }

            return lunhui;
        }

        /// <summary>
        /// Upgrading needs CurrentExp to be at least UpgradeExp, else a message tells the player to
        /// keep practising.
        /// </summary>
        private void ButtonUpgradeClick()
        {
            if (Global.Player.Exp.CurrentExp >= Global.Player.Exp.UpgradeExp)
            {
                // At every hundredth level (100, 200, …) the upgrade is an ascension, so a Yes/No
                // dialog first warns that enlightenment points and surplus cultivation will be
                // cleared, and Upgrade runs only on Yes.
                if (Global.Player.Level % 100 == 0)
                {
                    UIManager.ShowNormalDialog("道友即将飞升上一界，飞升后顿悟点和多余的修为都会被清空，道友确定需要飞升吗？", DialogButtons.YesNo, () =>
                    {
                        CharactorManager.Upgrade();
                    });
                }
                else
                {
                    CharactorManager.Upgrade();
                }
            }
            else
            {
                MessageManager.AddMessage("修为不足以抵挡天劫，请潜心修炼", string.Empty);
            }
        }

        private void ExpPracticed(object obj)
        {
            UpdateExpProgressBar();
            ExpChanged(null);
        }

        /// <summary>
        /// Handles both BuffChanged and ExpChanged events; it records the time cost of the upgrade
        /// experience and the moment it was taken, then schedules UpdateButtonTime under the
        /// "updateButton" key.
        /// </summary>
        private void ExpChanged(object obj)
        {
            var remainSeconds = Global.GetExpCostSeconds(Global.Player.Exp.UpgradeExp);
            Set("remainSeconds", remainSeconds);
            Set("startTime", Utility.GetTimestamp());
            AddRepeat("updateButton", UpdateButtonTime, 1);
        }

        /// <summary>
        /// Recomputes the remaining time from the stored start moment on each tick instead of
        /// decrementing, so a late tick still shows the correct value.
        /// </summary>
        private void UpdateButtonTime()
        {
            var seconds = Get<Number>("remainSeconds");
            if (seconds != null)
            {
                LogManager.DevLog("UpdateButtonTime", "seconds1", seconds.ToDouble().ToString());

                var elapsed = Utility.GetTimestamp() - Get<long>("startTime");
                // Elapsed milliseconds are subtracted from the stored cost and the difference
                // divided by 1000. For example a cost of 65000 with 5000 elapsed shows 60 seconds.
                seconds = (seconds - elapsed) / 1000;
                LogManager.DevLog("UpdateButtonTime", "seconds2", seconds.ToDouble().ToString());

                // Once it reaches zero the label becomes the ascend or tribulation action, chosen
                // by the same level % 100 rule as ButtonUpgradeClick, and the repeat is removed so
                // the label stays fixed.
                if (seconds <= Number.Zero)
                {
                    if (Global.Player.Level % 100 == 0)
                    {
                        upgradeText.text = "飞升";
                    }
                    else
                    {
                        upgradeText.text = "渡劫";
                    }

                    RemoveRepeat("updateButton");
                }
                else
                {
                    upgradeText.text = Global.GetTimeFormat(seconds);
                }
            }
        }

        private void UpdateExpProgressBar()
        {
            if (Global.Player.ExpStartTime != 0)
            {
                var practiceInterval = Global.Player.ExpInterval;   // 显示的时间：毫秒
                // The bar starts at the milliseconds already elapsed since ExpStartTime, so
                // reopening or re-logging keeps the fill in step with the practice cycle.
                practiceProgress.Initialize((int)(Utility.GetTimestamp() - Global.Player.ExpStartTime), practiceInterval, true);
                LogManager.DevLog("更新进度条", "MainUI/UpdateExpProgressBar", string.Format("elapsed:{0}-interval:{1}", Utility.GetTimestamp() - Global.Player.ExpStartTime, practiceInterval));
            }
        }

        public override UIShowMode GetShowMode()
        {
            return UIShowMode.HideOther;
        }

        public override bool IsMain()
        {
            return true;
        }

        private void AdButtonClick()
        {
            UIManagerAdaptor.ShowUI<DaoXinUI>();
        }

        private void XianYuanButtonClick()
        {
            UIManagerAdaptor.ShowUI<XianYuanUI>();
        }

        private void JieMianClick()
        {
            UIManagerAdaptor.ShowUI<JieMianUI>();
        }

        private void PracticeButtonClick()
        {
            // Practice opens only from level 11; below that a message names the stage at which it
            // unlocks.
            if (Global.Player.Level >= 11)
            {
                UIManagerAdaptor.ShowUI<PracticeUI>();
            }
            else
            {
                MessageManager.AddMessage("练气一阶开启");
            }
        }

        /// <summary>
        /// Clears the scroll view's Content and adds one BuffItemUI per buff key, handing the key
        /// over as "type" for the item to render itself.
        /// </summary>
        private void BuildBuffUI()
        {
            var content = buffScrollView.GetChildComponent<Transform>("Content");
            UIManager.RemoveChildren(content);

            foreach (var item in Global.Player.TotalBuffsString)
            {
                CreateChildUIFromPrefab<BuffItemUI>(content, ui =>
                {
                    ui.Set("type", item.Key);
                });
            }
        }

        private void RankingButtonClick()
        {
            UIManagerAdaptor.ShowUI<RankingUI>();
        }

        /// <summary>
        /// On login the practice cycle restarts from now, so the progress bar is reset to empty.
        /// </summary>
        private void Relogin(object obj)
        {
            Global.Player.ExpStartTime = Utility.GetTimestamp();
            UpdateExpProgressBar();
        }

        /// <summary>
        /// Disposes any earlier sweep timer before looking at the task, so a finished or cancelled
        /// sweep leaves no new check scheduled.
        /// </summary>
        private void StartFudiStatus(object obj)
        {
            if (fudiCheckTimer != null)
            {
                fudiCheckTimer.Dispose();
            }

            if (Global.Player.XianYuan.SweepTask != null)
            {
                // The sweep duration comes from the XianYuan config entry whose id matches the
                // player's current sweep task, converted from seconds to milliseconds for the
                // timer.
                var task = GameData.Instance.XianYuans.Find(d => d.Id == Global.Player.XianYuan.SweepTask.Id);
                fudiCheckTimer = new Timer(CheckFudiStatus);
                fudiCheckTimer.Start(task.SweepInSecond * 1000);
            }
        }

        private void StartDaoHangStatus(object obj)
        {
            if (daoHangCheckTimer != null)
            {
                daoHangCheckTimer.Dispose();
            }

            if (Global.Player.DaoHang.WuDaoTask != null)
            {
                // Same pattern as the sweep timer, using the DaoHang entry's CostSecond, which is
                // cast to int after scaling to milliseconds.
                var task = GameData.Instance.DaoHangs.Find(d => d.Id == Global.Player.DaoHang.WuDaoTask.Id);
                daoHangCheckTimer = new Timer(CheckDaoHangStatus);
                daoHangCheckTimer.Start((int)(task.CostSecond * 1000));
            }
        }

        private void StartShouHuJinDiStatus(object obj)
        {
            if (shengWangCheckTimer != null)
            {
                shengWangCheckTimer.Dispose();
            }

            if (Global.Player.JinDi.ShouHuTask != null)
            {
                // Unlike the other two, the guard-task check uses a fixed 10 second delay rather
                // than a configured duration.
                shengWangCheckTimer = new Timer(CheckShengWangStatus);
                shengWangCheckTimer.Start(10 * 1000);
            }
        }

        /// <summary>
        /// The three timer callbacks only forward to CharactorManager; they touch no UI themselves.
        /// </summary>
        private void CheckDaoHangStatus(object obj)
        {
            CharactorManager.CheckDaoHangWuDaoStatus();
        }

        private void CheckFudiStatus(object obj)
        {
            CharactorManager.CheckFudiSweepStatus();
        }

        private void CheckShengWangStatus(object obj)
        {
            CharactorManager.CheckShouHuJinDiStatus();
        }
    }
}
