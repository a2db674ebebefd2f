/*
 * Builds one row per fudi on the XianYuan screen from the XianYuanData passed in as
 * "xianYuanData". UpdateCore merges that data with the player's matching XianYuanItem to show
 * collected sub-items, sweep cost, sweep time and expected exp. Its buttons request explore and
 * sweep through CharactorManager. Every row receives the same messages, so handlers that carry an
 * id act only on this row's id. While a sweep task for this fudi runs, a repeating timer replaces
 * both sweep button labels with a countdown.
 */
using UnityEngine.UI;
using DorraTec.Client.Managers;
using DorraTec.Data;

namespace DorraTec.Client.UI
{
    public class XianYuanItemUI : LockableItemUI
    {
        XianYuanData data;

        Text buffText;
        Text costText;
        Text nameText;
        Text countText;
        Text sweepText;
        Button exploreButton;
        Button onceButton;
        Button allButton;

        UnityEngine.Transform hidePanel;

        /// <summary>
        /// These are the texts saved at start. costText's text is reused as a format template on
        /// every update, and the button labels are restored whenever no countdown runs.
        /// </summary>
        string originalCost;
        string onceOriginalValue;
        string allOriginalValue;

        protected override void StartCore()
        {

            data = Get<XianYuanData>("xianYuanData");
            // The required level is stored under "level" before base.StartCore is called.
            Set("level", data.RequiredLevel);
            base.StartCore();

            buffText = GetChildComponent<Text>("TextBuff");
            costText = GetChildComponent<Text>("TextCost");
            nameText = GetChildComponent<Text>("TextName");
            countText = GetChildComponent<Text>("TextCount");
            sweepText = GetChildComponent<Text>("TextSwapTime");
            hidePanel = GetChildComponent<UnityEngine.Transform>("HideFunction");

            exploreButton = GetChildComponent<Button>("ButtonAction");
            exploreButton.onClick.AddListener(Explore);
            onceButton = GetChildComponent<Button>("ButtonOnce");
            onceButton.onClick.AddListener(SweepOnce);
            allButton = GetChildComponent<Button>("ButtonAll");
            allButton.onClick.AddListener(SweepAll);

            originalCost = costText.text;

            onceOriginalValue = onceButton.GetChildComponent<Text>("Text").text;
            allOriginalValue = allButton.GetChildComponent<Text>("Text").text;

            MessageCenter.AddMsgListener("EXPLOREFUDI", ExploredFudi);
            MessageCenter.AddMsgListener("SWEEPFUDI", SweepFudi);
            MessageCenter.AddMsgListener("SWEEPFUDISTATUS", SweepStatus);
            MessageCenter.AddMsgListener("XianYuanChanged", UpdateSweepCount);

            // This is called once at start, so a sweep already in progress for this fudi shows its
            // countdown without waiting for a message.
            SweepStatus(null);
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("EXPLOREFUDI", ExploredFudi);
            MessageCenter.RemoveMsgListener("SWEEPFUDI", SweepFudi);
            MessageCenter.RemoveMsgListener("SWEEPFUDISTATUS", SweepStatus);
            MessageCenter.RemoveMsgListener("XianYuanChanged", UpdateSweepCount);
        }

        protected override void UpdateCore()
        {
            nameText.text = data.Name;
            var findData = Global.Player.XianYuan.Items.Find(d => d.Id == data.Id);
            // If the player has no record for this fudi yet, a fresh XianYuanItem with this id is
            // made and Restore()d, so the display below has values. It is not added to the
            // player's list.
            if (findData == null)
            {
                findData = new XianYuanItem();
                findData.Id = data.Id;
                findData.Restore();
            }

            if (findData.MadeItems == 0)
            {
                hidePanel.gameObject.SetActive(true);
            }
            else
            {
                hidePanel.gameObject.SetActive(false);
                buffText.text = Data.Helper.GetColoredText(findData.SubItems, data.ColorId);
            }

            // The explore button is only ever hidden here; nothing in this class shows it again.
            if (findData.IsFull)
            {
                exploreButton.gameObject.SetActive(false);
            }

            UpdateSweepCount(null);
            countText.text = string.Format("{0}/{1}", findData.MadeItems, data.SubItems.Count);

            // For example, Exp.Speed 200, GainExpPercentage 5 and 3 made items give 200 * 5 / 100
            // = 10, times 3 = 30.
            var exp = (Global.Player.Exp.Speed * data.GainExpPercentage / 100) * findData.MadeItems;
            var cost = Global.Player.JinDi.GetTimeRatio();
            var second = data.SweepInSecond * cost;
            // Sweep time is scaled by the JinDi time ratio and floored to two decimals: 12.3456
            // becomes 1234.56, is floored to 1234, then becomes 12.34.
            second = System.Math.Floor(second * 100) / 100;
            costText.text = string.Format(originalCost, Data.Helper.GetColoredText( data.SweepCost.ToString(), Data.Colors.Green), Data.Helper.GetColoredText(second.ToString(), Data.Colors.Green), Global.GetExpDisplayString(exp, Data.Colors.Green));

            NeedUpdate = false;
        }

        void Explore()
        {
            if (Global.Player.XianYuan.ExploreTask != null)
            {
                MessageManager.AddMessage("当前正在探索福地", "");
            }
            else
            {
                CharactorManager.ExploreFuDi(data.Id);
            }
        }

        void SweepOnce()
        {
            var findData = Global.Player.XianYuan.Items.Find(d => d.Id == data.Id);

            if (findData != null)
            {
                // Remaining sweeps are Total divided by SweepCost, minus sweeps already done; for
                // example, Total 90, cost 30 and 1 swept leave 2. Nothing is sent if this fudi has
                // no player record.
                var totalCount = Global.Player.XianYuan.Total / data.SweepCost;
                var left = totalCount - findData.SweepedTimes;

                if (left > 0)
                {
                    CharactorManager.SweepFudi(findData.Id, 1);
                }
                else
                {
                    MessageManager.AddMessage("扫荡次数已满", "");
                }
            }
        }

        void SweepAll()
        {
            var findData = Global.Player.XianYuan.Items.Find(d => d.Id == data.Id);

            if (findData != null)
            {
                var totalCount = Global.Player.XianYuan.Total / data.SweepCost;
                var left = totalCount - findData.SweepedTimes;

                if (left > 0)
                {
                    // SweepAll requests every remaining sweep at once.
                    CharactorManager.SweepFudi(findData.Id, left);
                }
                else
                {
                    MessageManager.AddMessage("扫荡次数已满", "");
                }
            }
        }

        void ExploredFudi(object obj)
        {
            // The payload is the fudi id; only the matching row refreshes.
            int id = (int)obj;

            if (id == data.Id)
            {
                NeedUpdate = true;
            }
        }

        void SweepFudi(object obj)
        {
            int id = (int)obj;

            if (id == data.Id)
            {
                NeedUpdate = true;
            }
        }

        void SweepStatus(object obj)
        {
            if (Global.Player.XianYuan.SweepTask != null && Global.Player.XianYuan.SweepTask.Id == data.Id)
            {
                var cost = Global.Player.JinDi.GetTimeRatio();
                // Milliseconds per sweep are multiplied by the task's TotalTimes. For example,
                // SweepInSecond 10, ratio 0.5 and 3 times give 10 * 1000 * 0.5 = 5000, for a total
                // of 15000.
                double second = (data.SweepInSecond) * 1000 * cost;

                Number totalMiliSeconds = Number.Zero + second * Global.Player.XianYuan.SweepTask.TotalTimes;

                // UpdateButtonTime reads these stored values back on each repeat.
                Set("totalMiliSeconds", totalMiliSeconds);
                Set("startTime", Global.Player.XianYuan.SweepTask.StartTime);
                AddRepeat("updateButton", UpdateButtonTime, 1);
            }
            else
            {
                onceButton.GetChildComponent<Text>("Text").text = this.onceOriginalValue;
                allButton.GetChildComponent<Text>("Text").text = this.allOriginalValue;
            }
        }

        void UpdateButtonTime()
        {
            var totalMiliSeconds = Get<Number>("totalMiliSeconds");
            if (totalMiliSeconds != null)
            {
                var startTime = Get<long>("startTime");

                var current = Utility.GetTimestamp();
                current -= startTime;

                // Elapsed milliseconds are subtracted and the remainder turned into seconds; for
                // example, 15000 total with 6000 elapsed gives 9.
                totalMiliSeconds = (totalMiliSeconds - current) / 1000;

                // Once the time has passed, the labels revert, the repeat is removed and the
                // current status is requested again.
                if (totalMiliSeconds < Number.Zero)
                {
                    onceButton.GetChildComponent<Text>("Text").text = this.onceOriginalValue;
                    allButton.GetChildComponent<Text>("Text").text = this.allOriginalValue;
                    RemoveRepeat("updateButton");
                    CharactorManager.CheckFudiSweepStatus();
                }
                else
                {
                    onceButton.GetChildComponent<Text>("Text").text = Global.GetTimeFormat(totalMiliSeconds);
                    allButton.GetChildComponent<Text>("Text").text = Global.GetTimeFormat(totalMiliSeconds);
                }
            }
        }

        void UpdateSweepCount(object obj)
        {
            var localData = Global.Player.XianYuan.Items.Find(d => d.Id == data.Id);
            if (localData != null)
            {
                var totalCount = Global.Player.XianYuan.Total / data.SweepCost;
                // Shows the swept count over possible sweeps; for example, 1 swept with Total 90
                // and SweepCost 30 gives "1/3".
                sweepText.text = string.Format("{0}/{1}", localData.SweepedTimes, totalCount);
            }
        }
    }
}
