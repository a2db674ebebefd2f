/*
 * Shows the JinDi entries of one ZhongZu at a time, picked with eight toggles mapped to ids 1 to
 * 8, along with the player's ShengWang tier for that ZhongZu and a count of unlocked layers.
 * StartCore groups GameData.Instance.JinDis by ZhongZu, selects the player's own ZhongZu and
 * subscribes to three MessageCenter messages, which DestroyCore unsubscribes. Handlers only
 * recompute two cached label strings and raise NeedUpdate, and UpdateCore then writes them out.
 * The ShouHu button starts a ShouHu task for the selected ZhongZu and becomes a per-second
 * countdown while player.JinDi.ShouHuTask is set.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Client.Managers;
    using DorraTec.Client.Network;
    using DorraTec.Data;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class JinDiUI : BaseUI
    {
        private Text shengWangText;
        private Text jinDiExploreText;
        private Text shouHuText;
        private Toggle renZuButton;
        private Toggle moZuButton;
        private Toggle yuZuButton;
        private Toggle xueZuButton;
        private Toggle wuZuButton;
        private Toggle yaoZuButton;
        private Toggle manZuButton;
        private Toggle mingZuButton;
        private Button lueDuoButton;
        private Button shouHuButton;
        private Transform jinDiTransform;

        /// <summary>
        /// Label strings computed by the handlers and copied into shengWangText and
        /// jinDiExploreText by UpdateCore.
        /// </summary>
        private string shengWangTextValue;
        private string jinDiExploreTextValue;
        /// <summary>
        /// Starting text of the ShouHu button, restored whenever no countdown is running.
        /// </summary>
        private string originalButtonValue;
        private Player player;
        /// <summary>
        /// Maps ZhongZu id 1 to 8 to its toggle; ShouHuButtonClick and ShengWangChanged read the
        /// current selection from here.
        /// </summary>
        private Dictionary<int, Toggle> zhongZuButtons;
        /// <summary>
        /// JinDiData grouped by ZhongZu id, each list kept in GameData.Instance.JinDis order, which
        /// is the unlock order FillContent walks.
        /// </summary>
        private Dictionary<int, List<JinDiData>> zhongZuJinDis;

        protected override bool IsReturnable
        {
            get
            {
                return true;
            }
        }

        protected override void StartCore()
        {
            this.shengWangText = this.GetChildComponent<Text>("TextBuff");
            this.jinDiExploreText = this.GetChildComponent<Text>("TextCount");
            this.renZuButton = this.GetChildComponent<Toggle>("ButtonAction");
            this.moZuButton = this.GetChildComponent<Toggle>("ButtonAction (1)");
            this.yuZuButton = this.GetChildComponent<Toggle>("ButtonAction (2)");
            this.xueZuButton = this.GetChildComponent<Toggle>("ButtonAction (3)");
            this.wuZuButton = this.GetChildComponent<Toggle>("ButtonAction (4)");
            this.yaoZuButton = this.GetChildComponent<Toggle>("ButtonAction (5)");
            this.manZuButton = this.GetChildComponent<Toggle>("ButtonAction (6)");
            this.mingZuButton = this.GetChildComponent<Toggle>("ButtonAction (7)");
            this.lueDuoButton = this.GetChildComponent<Button>("ButtonLueDuo");
            this.shouHuButton = this.GetChildComponent<Button>("ButtonShouHu");
            this.shouHuText = this.shouHuButton.GetChildComponent<Text>("Text");
            this.jinDiTransform = this.GetChildComponent<Transform>("PanelContent/ScrollViewVertical/Viewport/Content");

            // Each listener acts only when its toggle switches on, so switching one off triggers
            // nothing; the id passed equals the key the toggle is stored under.
            this.zhongZuButtons = new Dictionary<int, Toggle>();
            this.renZuButton.onValueChanged.AddListener((isOn) =>
                {
                    if (isOn)
                    {
                        this.ClickZhongZuButton(1);
                    }
                });
            this.zhongZuButtons[1] = this.renZuButton;
            this.moZuButton.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    this.ClickZhongZuButton(2);
                }
            });
            this.zhongZuButtons[2] = this.moZuButton;
            this.yuZuButton.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    this.ClickZhongZuButton(3);
                }
            });
            this.zhongZuButtons[3] = this.yuZuButton;
            this.xueZuButton.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    this.ClickZhongZuButton(4);
                }
            });
            this.zhongZuButtons[4] = this.xueZuButton;
            this.wuZuButton.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    this.ClickZhongZuButton(5);
                }
            });
            this.zhongZuButtons[5] = this.wuZuButton;
            this.yaoZuButton.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    this.ClickZhongZuButton(6);
                }
            });
            this.zhongZuButtons[6] = this.yaoZuButton;
            this.manZuButton.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    this.ClickZhongZuButton(7);
                }
            });
            this.zhongZuButtons[7] = this.manZuButton;
            this.mingZuButton.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    this.ClickZhongZuButton(8);
                }
            });
            this.zhongZuButtons[8] = this.mingZuButton;

            this.shouHuButton.onClick.AddListener(this.ShouHuButtonClick);
            this.lueDuoButton.onClick.AddListener(this.ShouHuButtonClick);

            // 暂未开启略夺
            this.lueDuoButton.gameObject.SetActive(false);
            this.shouHuButton.gameObject.SetActive(true);

            // player has to be set before the two label calls below, which read it.
            this.player = Global.Player;

            this.shengWangText.text = this.shengWangTextValue = this.GetZhongZuRelationship(this.player.ZhongZu.Id);
            this.jinDiExploreText.text = this.jinDiExploreTextValue = this.GetJinDiSummary(this.player.ZhongZu.Id);

            // Captured before any countdown overwrites the button text.
            this.originalButtonValue = this.shouHuText.text;

            // Built before the toggle is switched on below, because that toggle's listener reaches
            // FillContent, which reads this map.
            this.zhongZuJinDis = new Dictionary<int, List<JinDiData>>();
            foreach (var jinDi in GameData.Instance.JinDis)
            {
                if (!this.zhongZuJinDis.ContainsKey(jinDi.ZhongZu))
                {
                    this.zhongZuJinDis[jinDi.ZhongZu] = new List<JinDiData>();
                }
                this.zhongZuJinDis[jinDi.ZhongZu].Add(jinDi);
            }

            // Setting isOn fires onValueChanged only if the toggle was off, so FillContent is also
            // called directly for the case where it was already on. If the player's ZhongZu id has
            // no toggle, the list stays empty.
            if (this.zhongZuButtons.ContainsKey(this.player.ZhongZu.Id))
            {
                this.zhongZuButtons[this.player.ZhongZu.Id].isOn = true;
                this.FillContent(this.player.ZhongZu.Id);
            }

            // Listeners are added before CheckShouHuJinDiStatus, so any ShouHuJinDiStatusChanged
            // message that results from it is received.
            MessageCenter.AddMsgListener("ShouHuJinDiStatusChanged", ShouHuJinDiStatus);
            MessageCenter.AddMsgListener("ShengWangChanged", ShengWangChanged);
            MessageCenter.AddMsgListener("BATTLE", BattleCallback);

            CharactorManager.CheckShouHuJinDiStatus();
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("ShouHuJinDiStatusChanged", ShouHuJinDiStatus);
            MessageCenter.RemoveMsgListener("ShengWangChanged", ShengWangChanged);
            MessageCenter.RemoveMsgListener("BATTLE", this.BattleCallback);
        }

        /// <summary>
        /// Writes the cached strings and clears NeedUpdate; handlers set the strings and raise the
        /// flag rather than touching the Text components.
        /// </summary>
        protected override void UpdateCore()
        {
            this.shengWangText.text = this.shengWangTextValue;
            this.jinDiExploreText.text = this.jinDiExploreTextValue;
            base.NeedUpdate = false;
        }

        /// <summary>
        /// Returns "unlocked/total" layers for a ZhongZu, at one layer per 30 ShengWang. Total is
        /// the sum of LayersCount over that ZhongZu's JinDis. Current is ShengWang / 30 with
        /// integer division, where negative ShengWang counts as 0 and the result is capped at
        /// total. Example: layers 3 and 4 give a total of 7; ShengWang 95 gives "3/7", and 400
        /// gives 13, capped to "7/7".
        /// </summary>
        private string GetJinDiSummary(int zhongZuId)
        {
            int totalJinDiShengWang = 0;
            foreach (var item in GameData.Instance.JinDis)
            {
                if (item.ZhongZu == zhongZuId)
                {
                    totalJinDiShengWang += item.LayersCount;
                }
            }

            long currentShengWang = player.ShengWang.GetShengWang(zhongZuId, this.player.ZhongZu.Id);
            if (currentShengWang < 0)
            {
                currentShengWang = 0;
            }
            int currentJinDiShengWang = (int)currentShengWang / 30;
            if (currentJinDiShengWang > totalJinDiShengWang)
            {
                currentJinDiShengWang = totalJinDiShengWang;
            }
            return string.Format("{0}/{1}", currentJinDiShengWang, totalJinDiShengWang);
        }

        /// <summary>
        /// Reads player.JinDi.ShouHuTask rather than the message argument. When a task exists, the
        /// total duration is 10000 ms per unit of TotalTimes; it is stored with StartTime under the
        /// keys UpdateButtonTime reads, and a one-second repeat named updateButton starts. When
        /// there is no task, the button text is restored and the repeat removed.
        /// </summary>
        private void ShouHuJinDiStatus(object obj)
        {
            if (this.player.JinDi.ShouHuTask != null)
            {
                Number totalMiliSeconds = Number.Zero + 10000 * this.player.JinDi.ShouHuTask.TotalTimes;
                this.Set("totalMiliSeconds", totalMiliSeconds);
                this.Set("startTime", this.player.JinDi.ShouHuTask.StartTime);

                this.AddRepeat("updateButton", UpdateButtonTime, 1.0f);
            }
            else
            {
                this.shouHuText.text = this.originalButtonValue;
                this.RemoveRepeat("updateButton");
            }
        }

        /// <summary>
        /// Remaining seconds are (total ms − elapsed ms) / 1000, with Utility.GetTimestamp treated
        /// as milliseconds. Example: TotalTimes 3 gives 30000 ms, so 12000 ms after StartTime the
        /// button shows 18 seconds. Once the value drops below zero, the text is restored, the
        /// repeat stops and the status is checked again.
        /// </summary>
        private void UpdateButtonTime()
        {
            Number totalMiliSeconds = this.Get<Number>("totalMiliSeconds");
            if (totalMiliSeconds != null)
            {
                long startTime = this.Get<long>("startTime");
                long now = Utility.GetTimestamp();
                long elapseTime = now - startTime;
                totalMiliSeconds = (totalMiliSeconds - elapseTime) / 1000d;
                if (totalMiliSeconds < Number.Zero)
                {
                    this.shouHuText.text = this.originalButtonValue;
                    this.RemoveRepeat("updateButton");
                    CharactorManager.CheckShouHuJinDiStatus();
                }
                else
                {
                    this.shouHuText.text = Global.GetTimeFormat(totalMiliSeconds);
                }
            }
        }

        /// <summary>
        /// Opens a BattleRecordUI only for TiaoZhanJinDi results, with the model assigned before
        /// Start and ShowIUI run; other BATTLE results are ignored here.
        /// </summary>
        private void BattleCallback(object obj)
        {
            var model = (BattleResponseModel)obj;
            if (model.BattleType == BattleResultType.TiaoZhanJinDi)
            {
                var battleUI = UIManagerAdaptor.LoadUI<BattleRecordUI>();
                battleUI.BattleResponseModel = model;
                battleUI.Start();
                UIManager.ShowIUI(battleUI);
            }
        }

        /// <summary>
        /// obj is a ZhongZu id. Labels refresh only when that ZhongZu's toggle is selected, and the
        /// JinDi list is not rebuilt.
        /// </summary>
        private void ShengWangChanged(object obj)
        {
            int zhongZuId = (int)obj;
            if (this.zhongZuButtons[zhongZuId].isOn)
            {
                this.shengWangTextValue = this.GetZhongZuRelationship(zhongZuId);
                this.jinDiExploreTextValue = this.GetJinDiSummary(zhongZuId);
                this.NeedUpdate = true;
            }
        }

        /// <summary>
        /// Posts a red message and stops while a ShouHu task is running or when ShouHuTimes is zero
        /// or less. Otherwise it sends the id of the first toggle found on, falling back to the
        /// player's own ZhongZu id.
        /// </summary>
        private void ShouHuButtonClick()
        {
            if (this.player.JinDi.ShouHuTask != null)
            {
                MessageManager.AddMessage("正在守护禁地", Colors.Red);
            }
            else if (this.player.JinDi.ShouHuTimes <= 0)
            {
                MessageManager.AddMessage("今日已守护禁地，请明日再进行尝试", Colors.Red);
            }
            else
            {
                int zhongZuId = this.player.ZhongZu.Id;
                foreach (var item in this.zhongZuButtons)
                {
                    if (item.Value.isOn)
                    {
                        zhongZuId = item.Key;
                        break;
                    }
                }

                CharactorManager.ShouHuJinDi(zhongZuId);
            }
        }

        /// <summary>
        /// Rebuilds the list at once but leaves the label writes to UpdateCore through NeedUpdate.
        /// </summary>
        private void ClickZhongZuButton(int zhongZuId)
        {
            this.shengWangTextValue = this.GetZhongZuRelationship(zhongZuId);
            this.jinDiExploreTextValue = this.GetJinDiSummary(zhongZuId);
            this.FillContent(zhongZuId);
            this.NeedUpdate = true;
        }

        /// <summary>
        /// Each entry receives its JinDiData and needMinShengWang, the ShengWang at which it
        /// starts. The next entry appears only if ShengWang reaches the current threshold plus 30,
        /// and the threshold then grows by LayersCount × 30, so the first entry always shows.
        /// Example: with layers 3, 4, 2 and ShengWang 100, entry one starts at 0; 100 ≥ 30, so the
        /// threshold becomes 90; entry two starts at 90, and 100 &lt; 120 stops the loop after two
        /// entries.
        /// </summary>
        private void FillContent(int zhongZuId)
        {
            UIManager.RemoveChildren(this.jinDiTransform);

            if (this.zhongZuJinDis.ContainsKey(zhongZuId))
            {
                long shengWang = this.player.ShengWang.GetShengWang(zhongZuId, this.player.ZhongZu.Id);
                long needMinShengWang = 0;
                for (int i = 0; i < this.zhongZuJinDis[zhongZuId].Count; i++)
                {
                    var jinDiData = this.zhongZuJinDis[zhongZuId][i];

                    this.CreateChildUIFromPrefab<JinDiItemUI>(this.jinDiTransform, ui =>
                    {
                        ui.Set("jinDiData", jinDiData);
                        ui.Set("needMinShengWang", needMinShengWang);
                    });

                    // 如果超过30点声望，便可查看下一个界域的信息，否则退出
                    if (shengWang < needMinShengWang + 30)
                    {
                        break;
                    }
                    else
                    {
                        needMinShengWang += jinDiData.LayersCount * 30;
                    }
                }
            }
        }

        private bool IsHostileRace(int activeZhongZuId, int playerZhongZuId)
        {
            bool isHostile = false;
            var playerZhongZu = GameData.Instance.ZhongZus.Find(z => z.Id == playerZhongZuId);
            if (playerZhongZu != null)
            {
                if (playerZhongZu.HostileRaceIds.Contains(activeZhongZuId))
                {
                    isHostile = true;
                }
            }

            return isHostile;
        }

        /// <summary>
        /// The first entry from index 1 whose NeedShengWang exceeds ShengWang selects the entry
        /// before it; if none exceeds it, the last entry is used, so the list is read as ordered by
        /// NeedShengWang. Returns the coloured name followed by the raw value in brackets. Example:
        /// with NeedShengWang 0, 100 and 500, ShengWang 150 picks index 1 and adds "(150)", 600
        /// picks index 2, and −20 picks index 0.
        /// </summary>
        private string GetZhongZuRelationship(int activeZhongZuId)
        {
            long shengWang = this.player.ShengWang.GetShengWang(activeZhongZuId, player.ZhongZu.Id);
            var shengWangList = GameData.Instance.ShengWangs;
            string result = string.Empty;
            for (int i = 1; i < shengWangList.Count; i++)
            {
                if (shengWang < shengWangList[i].NeedShengWang)
                {
                    result = Helper.GetColoredText(shengWangList[i - 1].Name, shengWangList[i - 1].ColorId);
                    break;
                }
            }

            if (string.IsNullOrEmpty(result))
            {
                result = Helper.GetColoredText(shengWangList[shengWangList.Count - 1].Name, shengWangList[shengWangList.Count - 1].ColorId);
            }

            return string.Format("{0}({1})", result, shengWang);
        }
    }
}
