/*
 * Main DaoXin screen: it shows the player's totals, lists DaoXin entries as DaoXinItemUI children,
 * drives one progress bar for whichever timed task is running, and handles the ad button with its
 * cooldown countdown. StartCore caches widgets, builds the list once, subscribes to three messages
 * and asks CharactorManager for both task statuses. The replies arrive as messages that set
 * NeedUpdate, and UpdateCore then rewrites the labels and the bar. When the bar finishes it
 * requests the matching status again. The ad cooldown is held as two stored values plus a
 * repeating callback that writes the remaining time into the button label.
 */
using DorraTec.Data;
using UnityEngine.UI;
using DorraTec.Client.Managers;
using UnityEngine.Events;
using UnityEngine;

namespace DorraTec.Client.UI
{
    public class DaoXinUI : BaseUI
    {
        protected override bool IsReturnable => true;

        private Text adText;
        private Text daoGuoText;
        private Text daoXinText;
        private Text progressText;
        private Text adButtonText;

        private Button adButton;
        private Button daoGuoButton;
        private Button daoHangButton;
        private Transform content;
        private ProgressBarUI wuDaoProgressBar;

        private string originalAdText;
        private readonly RongHeDaoGuoResult rongHeDaoGuoResult = RongHeDaoGuoResult.None;
        private readonly string activedDaoGuoStatus;
        protected override void StartCore()
        {
            daoXinText = GetChildComponent<Text>("TextDaoXin");
            adButton = GetChildComponent<Button>("ButtonDaoXin");
            progressText = GetChildComponent<Text>("TextTianDao");
            adText = GetChildComponent<Text>("ButtonDaoXin/TextCount");
            adButtonText = GetChildComponent<Text>("ButtonDaoXin/Text");
            adButton.onClick.AddListener(AdClick);
            daoGuoButton = GetChildComponent<Button>("ButtonDaoGuo");
            daoGuoText = GetChildComponent<Text>("TextDaoGuo");
            daoGuoButton.onClick.AddListener(DaoGuoClick);
            daoHangButton = GetChildComponent<Button>("ButtonDaoHang");
            wuDaoProgressBar = AttachUIToChild<ProgressBarUI>("PanelTianDao/ProgressBar");
            daoHangButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<DaoHangUI>());
            content = GetChildComponent<Transform>("ScrollViewVertical/Viewport/Content");


            // The button's designed label tells idle from counting down. UpdateButtonTime writes a
            // time into the label, and AdClick treats any label that differs from this saved text
            // as a running cooldown.
            originalAdText = adButtonText.text;

            var item = Global.Player.DaoXin.DaoXinItems.Find(d => d.IsFull);
            // The DaoHang button appears only once some DaoXin item is full, and this is checked
            // only here. The DaoGuo button appears only while the player owns DaoGuo items, and
            // UpdateCore checks that again on every redraw.
            daoHangButton.gameObject.SetActive(item != null);
            daoGuoButton.gameObject.SetActive(Global.Player.DaoGuo.Items.Count > 0);
            AddDaDaoItems();

            MessageCenter.AddMsgListener("DaoXin", DaoXinStatusChanged);
            MessageCenter.AddMsgListener("RONGHETIANDAO", RongHeTianDaoStatusChanged);
            MessageCenter.AddMsgListener("DaoGuoStatus", SetToUpdate);
            CharactorManager.RequestDaoXinStatus();
            CharactorManager.RequestRongHeTianDaoStatus();
            UpdateAdStatus();
        }

        protected override void UpdateCore()
        {
            daoGuoText.text = Global.Player.DaoGuo.DaoGuoSummary;
            daoXinText.text = Global.Player.DaoXin.TotalCount.ToString();
            progressText.text = Global.Player.DaoXin.DaDaoProgress;
            // Shows ads used against the allowance, which is the configured daily count plus the
            // player's ExtraDaoXin. For example, 2 used with 5 plus 1 extra reads "(2/6)".
            adText.text =
                $"({Global.Player.DaoXin.RequestedCount}/{GameData.Instance.CommonConfig.DailyAdCount + Global.Player.ExtraDaoXin})";
            daoGuoButton.gameObject.SetActive(Global.Player.DaoGuo.Items.Count > 0);
            UpdateProgressBar();

            NeedUpdate = false;
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("DaoXin", DaoXinStatusChanged);
            MessageCenter.RemoveMsgListener("RONGHETIANDAO", RongHeTianDaoStatusChanged);
            MessageCenter.RemoveMsgListener("DaoGuoStatus", SetToUpdate);
        }

        private void UpdateProgressBar()
        {
            // A learn task takes priority over a RongHe task, and with neither running the bar is
            // hidden.
            if (Global.Player.DaoXin.LearnTask != null)
            {
                wuDaoProgressBar.SetActive(true);

                var daoXin = GameData.Instance.DaoXins.Find(d => d.Id == Global.Player.DaoXin.LearnTask.Id);
                // CostHours is turned into milliseconds, so 2 hours gives 7,200,000. The test
                // group divides that by 3600, giving 2000, so each hour lasts one second.
                var totalMiliSeconds = daoXin.CostHours * 3600 * 1000;
                if (Global.Player.IsTestGroup) totalMiliSeconds /= 3600;
                // Elapsed milliseconds are the current timestamp minus the task's start, and the
                // bar compares them with the total.
                var currentMiliSeconds = (int)(Utility.GetTimestamp() - Global.Player.DaoXin.LearnTask.StartTime);
                wuDaoProgressBar.Initialize(currentMiliSeconds, totalMiliSeconds, false);
                // The finished handler is set, not added, so repeated updates do not stack
                // callbacks and a handler left by another task is replaced.
                wuDaoProgressBar.OnFinished = WuDaoFinished;
            }
            else if (Global.Player.DaoXin.RongHeTask != null)
            {
                wuDaoProgressBar.SetActive(true);

                var daoXin = GameData.Instance.DaoXins.Find(d => d.Id == Global.Player.DaoXin.RongHeTask.Id);
                // MixTianDaoTime is multiplied only by 1000, so it is counted in seconds, unlike
                // CostHours above. The test group again divides by 3600.
                var totalMiliSeconds = daoXin.MixTianDaoTime * 1000;
                if (Global.Player.IsTestGroup) totalMiliSeconds /= 3600;
                var currentMiliSeconds = (int)(Utility.GetTimestamp() - Global.Player.DaoXin.RongHeTask.StartTime);
                wuDaoProgressBar.Initialize(currentMiliSeconds, totalMiliSeconds, false);
                wuDaoProgressBar.OnFinished = RongHeFinished;
            }
            else
            {
                wuDaoProgressBar.SetActive(false);
            }
        }

        private void WuDaoFinished()
        {
            CharactorManager.RequestDaoXinStatus();
        }

        private void RongHeFinished()
        {
            CharactorManager.RequestRongHeTianDaoStatus();
        }

        private void RongHeTianDaoStatusChanged(object obj)
        {
            NeedUpdate = true;
        }

        private void AdClick()
        {
            // The test group, and any player with fewer than 3 requests, request an ad at once,
            // skipping the cooldown check, the allowance check and the confirmation dialog.
            if (Global.Player.IsTestGroup || Global.Player.DaoXin.RequestedCount < 3)
            {
                CharactorManager.RequestAd();
                return;
            }

            if (adButtonText.text != originalAdText)
            {
                MessageManager.AddMessage("道友请稍后再尝试淬炼道心", "");
                return;
            }

            // Beyond the first 3 requests, the dialog appears only while requests are below the
            // allowance. Otherwise a message names how many chances each period adds.
            if (Global.Player.DaoXin.RequestedCount <
                GameData.Instance.CommonConfig.DailyAdCount + Global.Player.ExtraDaoXin)
            {
                UIManager.ShowNormalDialog("即将观看广告，确定继续？", DialogButtons.OKCancel, () =>
                {
                    AdAdaptor.ShowAd();
                });
            }
            else
            {
                MessageManager.AddMessage($"淬炼道心失败，请百年后再尝试，每百年增加{GameData.Instance.CommonConfig.DailyAdCount+ Global.Player.ExtraDaoXin}次机会", "");
            }
        }

        /// <summary>
        /// A DaoXin reply may carry a new ad request time, so the cooldown is re-evaluated along
        /// with the redraw.
        /// </summary>
        private void DaoXinStatusChanged(object obj)
        {
            NeedUpdate = true;
            UpdateAdStatus();
        }

        private void ActivedDaoGuoStatusChanged(object obj)
        {
            NeedUpdate = true;
        }

        private void AddDaDaoItems()
        {
            UIManager.RemoveChildren(content);
            var add = false;
            foreach (var item in GameData.Instance.DaoXins)
            {
                // Lists every entry the player's level reaches plus the first locked one met in
                // order. The flag is raised after that first locked entry is added, so later
                // locked entries are skipped. For example, with levels 1, 10, 20, 30 and player
                // level 12, the list holds 1, 10 and 20.
                if (item.RequiredLevel > Global.Player.Level && add)
                    continue;
                CreateChildUIFromPrefab<DaoXinItemUI>(content, ui => { ui.Set("daoXinData", item); });
                if (item.RequiredLevel > Global.Player.Level)
                    add = true;
            }
        }

        private void UpdateButtonTime()
        {
            // Both values are stored by UpdateAdStatus. A zero total means no countdown was set,
            // so the label is left alone.
            var totalMiliSeconds = Get<long>("totalMiliSeconds");
            if (totalMiliSeconds != 0)
            {
                var timediff = Utility.GetTimestamp() - Get<long>("startTime");
                // Remaining time is the delay minus the time already passed, divided by 1000. For
                // example, a delay of 60000 with 15000 passed gives 45. Once it drops below zero,
                // the saved label returns and the "updateButton" repeat is removed.
                totalMiliSeconds = (totalMiliSeconds - timediff) / 1000;
                if (totalMiliSeconds < 0)
                {
                    adButtonText.text = originalAdText;
                    RemoveRepeat("updateButton");
                }
                else
                {
                    adButtonText.text = Global.GetTimeFormat(new Number(totalMiliSeconds));
                }
            }
        }

        private void UpdateAdStatus()
        {
            // Within the player's AdDelay since the last request, the delay and the request time
            // are stored for UpdateButtonTime, which is then set repeating. Past the delay, the
            // label is simply restored.
            var timediff = Utility.GetTimestamp() - Global.Player.DaoXin.RequestAdTimestamp;
            if (timediff >= Global.Player.AdDelay)
            {
                adButtonText.text = originalAdText;
            }
            else
            {
                Set("totalMiliSeconds", Global.Player.AdDelay);
                Set("startTime", Global.Player.DaoXin.RequestAdTimestamp);
                AddRepeat("updateButton", UpdateButtonTime, 1);
            }
        }

        private void DaoGuoClick()
        {
            if (Global.Player.DaoGuo.Items.Count > 0)
            {
                UIManagerAdaptor.ShowUI<DaoGuoUI>();
            }
            else
            {
                MessageManager.AddMessage("暂无道果，请先融合道果", "");
            }
        }
    }
}
