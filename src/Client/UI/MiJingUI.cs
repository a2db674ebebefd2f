/*
 * Screen for the MiJing task and DunWu points. It shows elapsed time against the configured
 * maximum, starts or stops the task, spends a chosen count of DunWu points and lists JinDi items
 * with a TiaoZhan level above zero. StartCore wires the controls, subscribes to three
 * MessageCenter messages that DestroyCore removes, and asks CharactorManager for the current
 * MiJing status. Status and DunWu messages only set NeedUpdate; UpdateCore then redraws the labels
 * and starts or stops a one-second repeat that advances the time label while the task runs.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Managers;
    using DorraTec.Client.Network;
    using DorraTec.Data;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class MiJingUI : BaseUI
    {
        private Text timeText;
        private Text actionText;
        private Button actionButton;
        private Button miXiuButton;
        private Text dunWuText;
        private Button minusButton;
        private Button plusButton;
        private Button ganWuButton;
        private Button jinDiButton;
        private Text wuxingText;
        private InputField dunwuInput;
        private Text descriptionText;
        private Text jinDiText;
        private Transform jinDisTransform;

        /// <summary>
        /// Starting description text, used as a format template with cultureTime as {0}.
        /// </summary>
        private string originalText;

        /// <summary>
        /// Bonus label derived from the total TiaoZhan level and written to jinDiText in
        /// UpdateCore.
        /// </summary>
        private string jinDiContent;

        protected override bool IsReturnable
        {
            get
            {
                return true;
            }
        }

        protected override void StartCore()
        {
            this.timeText = this.GetChildComponent<Text>("TextTime");
            this.actionText = this.GetChildComponent<Text>("ButtonBiGuan/Text");
            this.actionButton = this.GetChildComponent<Button>("ButtonBiGuan");
            this.miXiuButton = this.GetChildComponent<Button>("ButtonMiXiu");
            this.dunWuText = this.GetChildComponent<Text>("TextDunWu");
            this.minusButton = this.GetChildComponent<Button>("ButtonMinus");
            this.plusButton = this.GetChildComponent<Button>("ButtonPlus");
            this.ganWuButton = this.GetChildComponent<Button>("ButtonGanWu");
            this.jinDiButton = this.GetChildComponent<Button>("ButtonJinDi");
            this.wuxingText = this.GetChildComponent<Text>("TextWuXing");
            this.dunwuInput = this.GetChildComponent<InputField>("InputValueDunWu");
            this.descriptionText = this.GetChildComponent<Text>("TextDescription");
            this.jinDiText = this.GetChildComponent<Text>("TextJinDi");
            this.jinDisTransform = this.GetChildComponent<Transform>("PanelContent/ScrollViewVertical/Viewport/Content");

            this.originalText = this.descriptionText.text;
            // The field starts at the count last spent through GanWuClick.
            this.dunwuInput.text = Global.DunWuDianSelected.ToString();
            this.actionButton.onClick.AddListener(this.ActionClick);
            this.ganWuButton.onClick.AddListener(this.GanWuClick);
            this.minusButton.onClick.AddListener(this.MinusClick);
            this.plusButton.onClick.AddListener(this.PlusClick);
            this.miXiuButton.onClick.AddListener(this.MiXiuClick);
            this.miXiuButton.gameObject.SetActive(Global.Player.IsInLunHui());

            this.jinDiButton.onClick.AddListener(() =>
            {
                // JinDiUI opens only when the player has a ZhongZu whose id is above 0; otherwise
                // a red dialog is shown.
                if (Global.Player.ZhongZu != null && Global.Player.ZhongZu.Id > 0)
                {
                    UIManagerAdaptor.ShowUI<JinDiUI>();
                }
                else
                {
                    UIManager.ShowNormalDialog(Helper.GetColoredText("开启禁地需要先拥有种族", Colors.Red), DialogButtons.Confirm);
                }
            });
            // InputEnd keeps the field an integer from 1 up to DunWuDian once editing ends, and
            // the int.Parse calls below read this field.
            this.dunwuInput.onEndEdit.AddListener(this.InputEnd);

            this.jinDiButton.gameObject.SetActive(Global.Player.Level >= 301);

            MessageCenter.AddMsgListener("MIJINGSTATUSCHANGED", SetToUpdate);
            MessageCenter.AddMsgListener("DUNWUDIANCHANGED", SetToUpdate);
            MessageCenter.AddMsgListener("TiaoZhanJinDi", TiaoZhanJinDiCallBack);

            // Requested after the listeners are added, so any MIJINGSTATUSCHANGED message that
            // results from it is received.
            CharactorManager.GetMiJingStatus();

            int level = Global.Player.JinDi.GetTotalTiaoZhanLevel();
            // The two percentages are level × 0.01 and level × 0.1; level 100 gives "-1%" and
            // "+10%".
            this.jinDiContent = string.Format("时间-{0}% | 幸运+{1}%", level * 0.01, level * 0.1);
            this.jinDiText.text = jinDiContent;

            this.FillContent();
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("MIJINGSTATUSCHANGED", SetToUpdate);
            MessageCenter.RemoveMsgListener("DUNWUDIANCHANGED", SetToUpdate);
            MessageCenter.RemoveMsgListener("TiaoZhanJinDi", TiaoZhanJinDiCallBack);
        }

        /// <summary>
        /// cultureTime is MiJingMaxHours in seconds divided by YearScale. TotalTimes milliseconds
        /// become whole seconds, then whole units of YearScale. Example: 8 hours and YearScale 60
        /// give 480, and TotalTimes 1230000 gives 1230 seconds and 20, shown as "20/480" with 1230
        /// seconds formatted. A non-zero StartTime marks a running task, so its start is stored for
        /// UpdateTime and the repeat begins.
        /// </summary>
        protected override void UpdateCore()
        {
            double cultureTime = GameData.Instance.CommonConfig.MiJingMaxHours * 3600.0 / GameData.Instance.CommonConfig.YearScale;
            int totalSeconds = Global.Player.MiJingTask.TotalTimes / 1000;
            int culturedSeconds = totalSeconds / GameData.Instance.CommonConfig.YearScale;
            this.timeText.text =
                string.Format("{0}/{1} ({2})", culturedSeconds, cultureTime, Global.GetTimeFormat(new Number(totalSeconds))
                );
            if (Global.Player.MiJingTask.StartTime != 0)
            {
                this.Set("startTime", Global.Player.MiJingTask.StartTime);
                this.AddRepeat("updateYears", UpdateTime, 1f);
                this.actionText.text = "中止";
            }
            else
            {
                this.RemoveRepeat("updateYears");
                this.actionText.text = "冥想";
            }

            this.dunWuText.text = Global.Player.DunWuDian.ToString();
            // Only the upper bound is re-applied, keeping the selection within the current
            // DunWuDian.
            if (int.Parse(this.dunwuInput.text) > Global.Player.DunWuDian)
            {
                this.dunwuInput.text = Global.Player.DunWuDian.ToString();
            }

            // Formatted from originalText rather than the current text, so the placeholder
            // survives repeated updates.
            this.descriptionText.text = string.Format(this.originalText, cultureTime);

            this.jinDiText.text = this.jinDiContent;

            NeedUpdate = false;
        }

        /// <summary>
        /// Seconds are the stored TotalTimes plus the time since the stored start, capped at
        /// MiJingMaxHours × 3600, where the repeat also stops. Example: with 8 hours and YearScale
        /// 60, the cap is 28800 seconds; 1230 stored plus 600 elapsed gives 1830 and "30/480".
        /// </summary>
        private void UpdateTime()
        {
            double cultureTime = GameData.Instance.CommonConfig.MiJingMaxHours * 3600.0 / GameData.Instance.CommonConfig.YearScale;
            int startSecond = Global.Player.MiJingTask.TotalTimes / 1000;
            long currentCultureSecond = (Utility.GetTimestamp() - this.Get<long>("startTime")) / 1000;
            double totalSeconds = startSecond + currentCultureSecond;
            if (totalSeconds > GameData.Instance.CommonConfig.MiJingMaxHours * 3600.0)
            {
                totalSeconds = GameData.Instance.CommonConfig.MiJingMaxHours * 3600.0;
                this.RemoveRepeat("updateYears");
            }
            int culturedSeconds = (int)totalSeconds / GameData.Instance.CommonConfig.YearScale;

            this.timeText.text =
                string.Format("{0}/{1} ({2})", culturedSeconds, cultureTime, Global.GetTimeFormat(new Number(totalSeconds))
                );
        }

        /// <summary>
        /// Recomputes the bonus text and the list; NeedUpdate then pushes the text into jinDiText.
        /// </summary>
        private void TiaoZhanJinDiCallBack(object obj)
        {
            int level = Global.Player.JinDi.GetTotalTiaoZhanLevel();
            this.jinDiContent = string.Format("时间-{0}% | 幸运+{1}%", level * 0.01, level * 0.1);

            this.FillContent();
            this.NeedUpdate = true;
        }

        /// <summary>
        /// Groups JinDi.Items with AvailableTiaoZhanLevel above 0 by ZhongZuId. Each group is
        /// walked in order with a threshold that grows by LayersCount × 30. An item is shown with
        /// the ShengWang left above the threshold only while that remainder is at least 30, so a
        /// group can show nothing. Example: with ShengWang 100 and layers 3 then 4, the first item
        /// gets 100 and the threshold becomes 90; the second has 10 left and ends the group.
        /// </summary>
        private void FillContent()
        {
            UIManager.RemoveChildren(this.jinDisTransform);

            // 按种族获取禁地信息
            var zhongzuJinDis = new Dictionary<int, List<JinDiItem>>();
            foreach (var info in Global.Player.JinDi.Items)
            {
                if (info.AvailableTiaoZhanLevel > 0)
                {
                    if (!zhongzuJinDis.ContainsKey(info.ZhongZuId))
                    {
                        zhongzuJinDis[info.ZhongZuId] = new List<JinDiItem>();
                    }
                    zhongzuJinDis[info.ZhongZuId].Add(info);
                }
            }

            foreach (var zhongzu in zhongzuJinDis)
            {
                long zhongZuShengWang = Global.Player.ShengWang.GetShengWang(zhongzu.Key, Global.Player.ZhongZu.Id);
                int shengWang = 0;
                foreach (var jinDi in zhongzu.Value)
                {
                    var jinDiData = GameData.Instance.JinDis.Find(j => j.Id == jinDi.Id);

                    if (zhongZuShengWang - shengWang < 30)
                    {
                        break;
                    }

                    this.CreateChildUIFromPrefab<MiJingItemUI>(jinDisTransform, ui =>
                    {
                        ui.Set("jinDi", jinDi);
                        ui.Set("shengWang", zhongZuShengWang - shengWang);
                    });
                    shengWang += jinDiData.LayersCount * 30;
                }
            }
        }

        private void ActionClick()
        {
            if (Global.Player.MiJingTask.StartTime != 0)
            {
                // StopMiJing stops a running meditation and StartMiJing starts one; the server
                // answers through MIJINGSTATUSCHANGED.
                CommonRequestModel model = new CommonRequestModel(RequestType.StopMiJing);
                NetworkManager.Send(model);
            }
            else
            {
                CommonRequestModel model = new CommonRequestModel(RequestType.StartMiJing);
                NetworkManager.Send(model);
            }
        }

        private void MiXiuClick()
        {
            CharactorManager.AutoPractice(20);
        }

        /// <summary>
        /// Sends only a count above 0, then stores it in Global.DunWuDianSelected, which StartCore
        /// uses to pre-fill the field.
        /// </summary>
        private void GanWuClick()
        {
            int dunWuCount = int.Parse(this.dunwuInput.text);
            if (dunWuCount > 0)
            {
                CommonRequestModel model = new CommonRequestModel(RequestType.GanWu)
                {
                    Count = dunWuCount
                };
                NetworkManager.Send(model);
                Global.DunWuDianSelected = dunWuCount;
            }
        }

        /// <summary>
        /// Never lowers the field below 1.
        /// </summary>
        private void MinusClick()
        {
            int dunWuCount = int.Parse(this.dunwuInput.text);
            if (dunWuCount > 1)
            {
                dunWuCount--;
                this.dunwuInput.text = dunWuCount.ToString();
            }
        }

        /// <summary>
        /// Never raises the field above the player's DunWuDian.
        /// </summary>
        private void PlusClick()
        {
            int dunWuCount = int.Parse(this.dunwuInput.text);
            if (dunWuCount < Global.Player.DunWuDian)
            {
                dunWuCount++;
                this.dunwuInput.text = dunWuCount.ToString();
            }
        }

        /// <summary>
        /// Unparsable text leaves 0, which is raised to 1, and values above DunWuDian are lowered
        /// to it. Example: "abc" becomes 1, and 999 with 40 points becomes 40. The lower bound is
        /// checked first, so with 0 points the field still shows 1.
        /// </summary>
        private void InputEnd(string value)
        {
            int newValue;
            int.TryParse(value, out newValue);
            if (newValue < 1)
            {
                newValue = 1;
            }
            else if (newValue > Global.Player.DunWuDian)
            {
                newValue = Global.Player.DunWuDian;
            }

            this.dunwuInput.text = newValue.ToString();
        }
    }
}
