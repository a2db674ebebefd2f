/*
 * Shows the race screen: the player's race, the local patriarch, a challenge button with a
 * cooldown countdown, and one ZhongZuItemUI per configured race with its population. StartCore
 * subscribes to three events, requests the location status and shows a loading overlay; the
 * status, race-change and battle replies update fields and call SetToUpdate or the countdown, and
 * UpdateCore redraws from those fields. The challenge cooldown is always derived from
 * TiaoZhanZuZhangInterval minus the time since the last challenge timestamp.
 */
using System;
using System.Collections.Generic;
using DorraTec.Client.Managers;
using DorraTec.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DorraTec.Client.UI
{
    public class ZhongZuUI : BaseUI
    {
        private Text zhongZuText;
        private Text zuZhangText;
        private Button tiaoZhanButton;
        private Transform contentTransform;
        private string zuZhang;
        /// <summary>
        /// Time of the last patriarch challenge as reported by the server; the cooldown countdown
        /// measures from it.
        /// </summary>
        private long tiaoZhanZuZhangTimestamp;
        /// <summary>
        /// Race id to population from the last status reply; null until then, and UpdateContent
        /// shows 0 for every race while it is null.
        /// </summary>
        private Dictionary<int, int> populations;
        /// <summary>
        /// Outcome of the latest race change, held until UpdateCore has shown its dialog and set
        /// back to None.
        /// </summary>
        private ChangeZhongZuResult changeZhongZuResult;
        private string tiaoZhanText;
        protected override bool IsReturnable
        {
            get
            {
                return true;
            }
        }

        protected override void StartCore()
        {
            zhongZuText = this.GetChildComponent<Text>("PanelOptions/PanelQieHuan/TextBuffer");
            zuZhangText = this.GetChildComponent<Text>("PanelOptions/PanelZuZhang/TextZuZhang");
            tiaoZhanButton = this.GetChildComponent<Button>("PanelOptions/PanelZuZhang/ButtonTiaoZhan");
            contentTransform = this.GetChildComponent<Transform>("PanelContent/ScrollViewVertical/Viewport/Content");

            // The button's original label is kept so UpdateButtonTime can put it back after the
            // countdown text.
            tiaoZhanText = tiaoZhanButton.GetChildComponent<Text>("Text").text;
            changeZhongZuResult = ChangeZhongZuResult.None;

            MessageCenter.AddMsgListener("LocationZhongZuStatus", LocationZhongZuStatus);
            MessageCenter.AddMsgListener("ChangeZhongZu", ChangeZhongZu);
            MessageCenter.AddMsgListener("BATTLE", BattleCallback);
            tiaoZhanButton.gameObject.SetActive(Global.Player.Level > 301 && !Global.Player.Name.Equals(zuZhang));

            tiaoZhanButton.onClick.AddListener(TiaoZhanClick);

            CharactorManager.CheckLocationZhongZuStatus();

            // Draws the race list immediately with zero populations; it is redrawn with real
            // counts once the status reply arrives.
            UpdateContent(populations);

            UIManager.ShowLoadingUI();
        }

        protected override void UpdateCore()
        {
            // Cleared first, so a SetToUpdate arriving during this pass still triggers another
            // redraw.
            NeedUpdate = false;
            ZhongZuData zhongZuData = null;

            if (Global.Player.ZhongZu != null)
            {
                zhongZuData = GameData.Instance.ZhongZus.Find(z => z.Id == Global.Player.ZhongZu.Id);
            }

            if (zhongZuData != null)
            {
                zhongZuText.text = zhongZuData.Name;
                tiaoZhanButton.gameObject.SetActive(Global.Player.Level > 301 && !Global.Player.Name.Equals(zuZhang));

                // The race-change result dialog is shown only when the player has a known race;
                // the result is then reset so it is shown once.
                if (changeZhongZuResult != ChangeZhongZuResult.None)
                {
                    if (changeZhongZuResult == ChangeZhongZuResult.Successded)
                    {
                        UIManager.ShowNormalDialog("恭喜道友顺利转生成为" + Helper.GetColoredText(zhongZuData.Name, 2));
                    }
                    else if (changeZhongZuResult == ChangeZhongZuResult.Failed)
                    {
                        UIManager.ShowNormalDialog("转生失败！请稍后再进行尝试");
                    }

                    changeZhongZuResult = ChangeZhongZuResult.None;
                }
            }
            else
            {
                zhongZuText.text = "无种族";
                tiaoZhanButton.gameObject.SetActive(false);
            }

            // The placeholder text is written into the zuZhang field itself, so it is what later
            // visibility checks compare the player's name with.
            if (string.IsNullOrEmpty(zuZhang))
            {
                zuZhang = "暂无族长";
            }

            zuZhangText.text = zuZhang;

            UpdateContent(populations);
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("LocationZhongZuStatus", LocationZhongZuStatus);
            MessageCenter.RemoveMsgListener("ChangeZhongZu", ChangeZhongZu);
            MessageCenter.RemoveMsgListener("BATTLE", BattleCallback);
        }

        /// <summary>
        /// Counts the challenge cooldown down in seconds with long integer division: an interval of
        /// 600000 ms and 30000 ms elapsed show 570. Once it drops below zero the saved label
        /// returns, the repeat stops and the location status is requested again to refresh the
        /// patriarch.
        /// </summary>
        private void UpdateButtonTime()
        {
            long seconds = GameData.Instance.CommonConfig.TiaoZhanZuZhangInterval;
            long elapsed = Utility.GetTimestamp() - tiaoZhanZuZhangTimestamp;
            seconds = (seconds - elapsed) / 1000;

            if (seconds < 0)
            {
                tiaoZhanButton.GetChildComponent<Text>("Text").text = tiaoZhanText;

                RemoveRepeat("updateButton");

                CharactorManager.CheckLocationZhongZuStatus();
            }
            else
            {
                tiaoZhanButton.GetChildComponent<Text>("Text").text = Global.GetTimeFormat(seconds);
            }
        }

        /// <summary>
        /// Battle reply: hides the loading overlay and dispatches on BattleType; reply types other
        /// than the three listed do nothing further.
        /// </summary>
        private void BattleCallback(object obj)
        {
            UIManager.HideLoadingUI();

            BattleResponseModel response = (BattleResponseModel)obj;

            switch (response.BattleType)
            {
                case BattleResultType.None:
                    UIManager.ShowNormalDialog("族长刚被挑战过，请稍后尝试挑战");
                    break;
                case BattleResultType.NoCount:
                    UIManager.ShowNormalDialog("当日挑战次数已用完，请道友百年后再来");
                    break;
                case BattleResultType.TiaoZhanZuZhang:
                    // A real challenge starts the cooldown countdown and bumps the local daily
                    // count checked by TiaoZhanClick against the limit of 5.
                    AddRepeat("updateButton", UpdateButtonTime, 1);

                    Global.Player.ZhongZu.TiaoZhanCount++;

                    if (response.IsScuessful)
                    {
                        zuZhangText.text = Global.Player.Name;
                        tiaoZhanButton.gameObject.SetActive(false);
                    }

                    BattleRecordUI battleRecordUI = UIManagerAdaptor.LoadUI<BattleRecordUI>();
                    battleRecordUI.BattleResponseModel = response;

                    // The record screen gets the battle response before Start so it can render the
                    // fight, then it is shown.
                    battleRecordUI.Start();
                    UIManager.ShowIUI(battleRecordUI);
                    break;
            }
        }

        /// <summary>
        /// Status reply: stores the patriarch, last challenge time and populations, starts the
        /// countdown only when cooldown time remains, and asks for a redraw.
        /// </summary>
        private void LocationZhongZuStatus(object obj)
        {
            UIManager.HideLoadingUI();

            LocationZhongZuResponseModel response = (LocationZhongZuResponseModel)obj;

            zuZhang = response.ZuZhang;
            tiaoZhanButton.gameObject.SetActive(Global.Player.Level > 301 && !Global.Player.Name.Equals(zuZhang));
            tiaoZhanZuZhangTimestamp = response.RequestTiaoZhanTimestamp;
            populations = response.Populations;

            long seconds = GameData.Instance.CommonConfig.TiaoZhanZuZhangInterval;
            long elapsed = Utility.GetTimestamp() - tiaoZhanZuZhangTimestamp;
            seconds = (seconds - elapsed) / 1000;

            if (seconds > 0)
            {
                AddRepeat("updateButton", UpdateButtonTime, 1);
            }

            SetToUpdate();
        }

        /// <summary>
        /// The change counts as failed when the race id in the reply equals the previous one: old 2
        /// and reply 2 gives Failed, reply 4 gives Successded; the dialog follows in UpdateCore.
        /// </summary>
        private void ChangeZhongZu(object obj)
        {
            CommonResponseModel response = (CommonResponseModel)obj;
            int oldZhongZu = Global.Player.ZhongZu.Id;

            Global.Player.ZhongZu.Id = response.Id.Value;
            Global.Player.ZhongZu.ChangedCount = response.ValueInt32.Value;

            changeZhongZuResult = oldZhongZu == Global.Player.ZhongZu.Id ? ChangeZhongZuResult.Failed : ChangeZhongZuResult.Successded;

            SetToUpdate();
        }

        /// <summary>
        /// Blocks the challenge while the cooldown runs, then enforces five challenges per day
        /// except for test-group players; only then it shows loading and sends the request.
        /// </summary>
        private void TiaoZhanClick()
        {
            long shenyu = GameData.Instance.CommonConfig.TiaoZhanZuZhangInterval;
            long pass = Utility.GetTimestamp() - tiaoZhanZuZhangTimestamp;
            shenyu = (shenyu - pass) / 1000;

            if (shenyu > 0)
            {
                MessageManager.AddMessage(Helper.GetColoredText("族长刚被挑战过，稍后再来", Colors.Red));
            }
            else
            {
                if (Global.Player.ZhongZu.TiaoZhanCount >= 5 && !Global.Player.IsTestGroup)
                {
                    MessageManager.AddMessage(Helper.GetColoredText("当日挑战机会已用完，道友请百年后继续", Colors.Red));
                }
                else
                {
                    UIManager.ShowLoadingUI();
                    CharactorManager.TiaoZhanZuZhang();
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch: builds race-id and property-id name maps once and shares
        /// them with every item. A race id missing from a non-null population map makes the indexer
        /// throw KeyNotFoundException.
        /// </summary>
        private void UpdateContent(Dictionary<int, int> populations)
        {
            UIManager.RemoveChildren(contentTransform);

            var zhongZus = GameData.Instance.ZhongZus;

            var zhongZuNames = new Dictionary<int, string>();
            foreach (var item in zhongZus)
            {
                zhongZuNames[item.Id] = item.Name;
            }

            var shuXingTypes = new Dictionary<int, string>();
            foreach (var item in GameData.Instance.ShuXingTypes)
            {
                shuXingTypes[item.Id] = item.Name;
            }

            foreach (var item in zhongZus)
            {
                CreateChildUIFromPrefab<ZhongZuItemUI>(contentTransform, ui =>
                {
                    ui.Set("zhongZu", item);
                    ui.Set("zhongZuNames", zhongZuNames);
                    ui.Set("shuXingTypes", shuXingTypes);
                    ui.Set("population", populations != null ? populations[item.Id] : 0);
                });
            }
        }

        /// <summary>
        /// Public so callers can force the next UpdateCore pass to redraw the screen.
        /// </summary>
        public void SetToUpdate()
        {
            NeedUpdate = true;
        }
    }
}
