/*
 * Shows one DaoHangItem as a row. The user picks a repetition count in an input field, sees the
 * projected gain and cost for that count, and starts a WuDao task through CharactorManager. The
 * item and its DaoXinData and DaoHangData arrive through the keys set by DaoHangUI.FillContent.
 * The input field is shared state: Decrease, Increase and InputEnd keep it between 0 and
 * TotalCount minus the item's Count, and UpdateCore and WuDao parse it. While this item's task
 * runs, a repeating one-second callback shows a countdown on the button and asks for a status
 * check when time is up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DorraTec.Data;
using DorraTec.Client.Managers;

namespace DorraTec.Client.UI
{
    public class DaoHangItemUI : BaseUI
    {
        private static readonly string goodDaoXin = "道心清明";
        private static readonly string badDaoXin = "道心涣散";

        private Text nameText;
        private Text countText;
        private Text statusText;
        private Text costText;
        private Button minusButton;
        private Button plusButton;
        private Button wuDaoButton;
        private Text wuDaoButtonText;
        private InputField inputField;

        private string originalCostText;
        private string originalButtonValue;

        private DaoHangItem daoHangItem;
        private DaoXinData daoXinData;
        private DaoHangData daoHangData;

        protected override void StartCore()
        {
            nameText = GetChildComponent<Text>("TextName");
            countText = GetChildComponent<Text>("TextLevel");
            statusText = GetChildComponent<Text>("TextCount");
            costText = GetChildComponent<Text>("TextBuff");
            minusButton = GetChildComponent<Button>("ButtonMinus");
            plusButton = GetChildComponent<Button>("ButtonPlus");
            inputField = GetChildComponent<InputField>("InputValueDunWu");
            wuDaoButton = GetChildComponent<Button>("ButtonWuDao");
            wuDaoButtonText = wuDaoButton.GetChildComponent<Text>("Text");
            // Saves the button's prefab caption so it can be restored when a countdown ends or
            // belongs to another row.
            originalButtonValue = wuDaoButtonText.text;

            daoHangItem = Get<DaoHangItem>("daoHangItem");
            daoXinData = Get<DaoXinData>("daoXinData");
            daoHangData = Get<DaoHangData>("daoHangData");
            
            nameText.text = daoXinData.Name.GetColoredText(daoXinData.ColorId);
            // The prefab text is a format template ({0} gain, {1} cost, {2} min–max range), kept
            // because UpdateCore overwrites the label.
            originalCostText = costText.text;
            minusButton.onClick.AddListener(Decrease);
            plusButton.onClick.AddListener(Increase);
            inputField.onEndEdit.AddListener(InputEnd);
            wuDaoButton.onClick.AddListener(WuDao);

            MessageCenter.AddMsgListener("DAOHANGWUDAOSTATUS", WuDaoStatusChanged);
            MessageCenter.AddMsgListener("DAOHANGCHANGED", DaoHangChanged);
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("DAOHANGWUDAOSTATUS", WuDaoStatusChanged);
            MessageCenter.RemoveMsgListener("DAOHANGCHANGED", DaoHangChanged);
        }

        protected override void UpdateCore()
        {
            countText.text = string.Format("{0}/{1}",
                daoHangItem.Count,
                Global.Player.DaoXin.TotalCount);

            // With Turns at 0 it shows the green goodDaoXin text; otherwise it shows badDaoXin
            // with the turn count, e.g. "+2".
            statusText.text = daoHangItem.Turns == 0 ?
                goodDaoXin.GetColoredText(Colors.Green) :
                string.Format("{0}+{1}", badDaoXin, daoHangItem.Turns);

            DaoHangData daoHangData = GameData.Instance.DaoHangs.Find(d => d.Id == daoHangItem.Id);

            // Minutes of experience grow by one per turn, capped at MaxCostExpInMinutes; e.g. 10 +
            // 3 with a cap of 12 gives 12.
            int cost = Math.Min(daoHangData.MaxCostExpInMinutes, daoHangData.CostExpInMinutes + daoHangItem.Turns);
            double timeRatio = Global.Player.JinDi.GetTimeRatio();
            double costSecond = daoHangData.CostSecond * timeRatio;
            // Relies on the field holding an integer; InputEnd, Decrease and Increase only ever
            // write integers into it.
            int times = int.Parse(inputField.text);
            double costValue = costSecond * times;

            // The gain percentage drops by GainDecreasePercentage per turn but never goes below
            // MinGainPercentage; e.g. 100 − 15 × 4 = 40 with a floor of 50 gives 50.
            int gainDecrease = Math.Max(100 - daoHangData.GainDecreasePercentage * daoHangItem.Turns, daoHangData.MinGainPercentage);
            // Integer math truncates; e.g. MinGain 10 with 3 times at 50% gives 15.
            int min = daoHangData.MinGain * times * gainDecrease / 100;
            int max = daoHangData.MaxGain * times * gainDecrease / 100;

            // Zero while Turns is 0; otherwise experience speed × capped minutes × times × 60000 /
            // ExpInterval.
            Number gain = daoHangItem.Turns == 0 ? Number.Zero : Global.Player.Exp.Speed * cost * times * 60000 / GameData.Instance.CommonConfig.ExpInterval;
            string gainString = Global.GetExpDisplayString(gain, Colors.Green, -1);
            // Truncates to two decimals, e.g. 12.3456 becomes 12.34.
            costValue = Math.Floor(costValue * 100) / 100;
            costText.text = string.Format(originalCostText,
                gainString,
                costValue.ToString().GetColoredText(Colors.Green),
                string.Format("{0}-{1}", min, max).GetColoredText(Colors.Green));

            NeedUpdate = false;
        }

        private void Decrease()
        {
            int value = int.Parse(inputField.text);
            if (value > 0)
            {
                value--;
                inputField.text = value.ToString();
                NeedUpdate = true;
            }
        }

        private void Increase()
        {
            int value = int.Parse(inputField.text);
            // The upper limit is TotalCount minus Count; e.g. total 10 and count 4 allow at most
            // 6.
            if (value < (Global.Player.DaoXin.TotalCount - daoHangItem.Count))
            {
                value++;
                inputField.text = value.ToString();
                NeedUpdate = true;
            }
        }

        private void InputEnd(string value)
        {
            int v;
            // Text that is not a number becomes 0 and is then clamped like any other value, so the
            // field always ends up numeric.
            if (!int.TryParse(value, out v))
            {
                v = 0;
            }
            if (v < 0)
            {
                v = 0;
            }
            else if (v > (Global.Player.DaoXin.TotalCount - daoHangItem.Count))
            {
                v = Global.Player.DaoXin.TotalCount - daoHangItem.Count;
            }
            inputField.text = v.ToString();
            NeedUpdate = true;
        }

        private void WuDao()
        {
            // Only one WuDao task can run at a time across all rows; any click during a task just
            // posts a message.
            if (Global.Player.DaoHang.WuDaoTask == null)
            {
                int times = int.Parse(inputField.text);
                // A count of zero sends nothing.
                if (times > 0)
                {
                    CharactorManager.DaoHangWuDao(daoHangItem.Id, times);
                }
            }
            else
            {
                MessageManager.AddMessage("正在悟道", string.Empty);
            }
        }

        private void WuDaoStatusChanged(object obj)
        {
            // Every row receives this message. Only the row whose Id matches the running task
            // starts a countdown; the others reset their caption.
            if (Global.Player.DaoHang.WuDaoTask != null &&
                Global.Player.DaoHang.WuDaoTask.Id == daoHangItem.Id)
            {
                double timeRatio = Global.Player.JinDi.GetTimeRatio();
                double miliSeconds = daoHangData.CostSecond * 1000 * timeRatio;
                // Total milliseconds are CostSecond × 1000 × time ratio × TotalTimes; e.g. 30 s at
                // ratio 1 for 4 times gives 120000. It is stored by key for UpdateButtonTime.
                Number totalMiliSeconds = Number.Zero + miliSeconds * Global.Player.DaoHang.WuDaoTask.TotalTimes;
                Set("totalMiliSeconds", totalMiliSeconds);
                Set("startTime", Global.Player.DaoHang.WuDaoTask.StartTime);
                // Registers the ticker under the same "updateButton" name that UpdateButtonTime
                // removes.
                AddRepeat("updateButton", UpdateButtonTime, 1f);
            }
            else
            {
                wuDaoButtonText.text = originalButtonValue;
            }
        }

        private void UpdateButtonTime()
        {
            Number totalMiliSeconds = Get<Number>("totalMiliSeconds");
            if(totalMiliSeconds != null)
            {
                long startTime = Get<long>("startTime");
                long duration = Utility.GetTimestamp() - startTime;
                // Elapsed time is subtracted and the result divided by 1000; e.g. 120000 with
                // 30000 elapsed gives 90.
                totalMiliSeconds = (totalMiliSeconds - duration) / 1000;
                // Once the time runs out, the caption is restored, the ticker stops and a status
                // check is requested.
                if(totalMiliSeconds < Number.Zero)
                {
                    wuDaoButtonText.text = originalButtonValue;
                    RemoveRepeat("updateButton");
                    CharactorManager.CheckDaoHangWuDaoStatus();
                }
                else
                {
                    wuDaoButtonText.text = Global.GetTimeFormat(totalMiliSeconds);
                }
            }
        }

        void DaoHangChanged(object obj)
        {
            if (obj != null)
            {
                // The message carries an item Id, and only the matching row redraws.
                int id = (int)obj;
                if(id == daoHangItem.Id)
                {
                    NeedUpdate = true;
                }
            }
        }
    }
}
