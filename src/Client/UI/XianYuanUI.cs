/*
 * Runs the XianYuan screen: the player's total, the daily XianYuan count, collection progress over
 * all fudis, an explore progress bar, a reward button with the pending gift count, and one
 * XianYuanItemUI row per visible fudi. Rows are created once at start. Later changes arrive as
 * RETREIVEGIFT, XianYuanChanged and EXPLOREFUDI messages that set NeedUpdate, and UpdateCore then
 * redraws from Global.Player. At start the screen also asks CharactorManager for explore and sweep
 * status.
 */
using System;
using UnityEngine.UI;
using DorraTec.Client.Managers;
using DorraTec.Data;

namespace DorraTec.Client.UI
{
    public class XianYuanUI : BaseUI
    {
        Button getXianYuanButton;
        Text xianYuanText;
        Text progressText;
        Text buttonText;
        ProgressBarUI ProgressBar;
        Text exploreDescriptionText;
        Text descriptionText;
        UnityEngine.Transform content;
        Button rewardButton;

        /// <summary>
        /// This is a one-shot flag: ExploreFudi sets it, a single UpdateCore shows the message, and
        /// then it is cleared.
        /// </summary>
        bool showFailedMessage;

        Text rewardButtonText;

        /// <summary>
        /// The original button label is kept so the count suffix is rebuilt from it rather than
        /// stacked; for example, 3 pending gifts give "label(3)".
        /// </summary>
        string rewardButtonTextValue;

        protected override bool IsReturnable => true;

        protected override void StartCore()
        {
            getXianYuanButton = GetChildComponent<Button>("ButtonXianYuan");
            getXianYuanButton.onClick.AddListener(GetXianYuan);

            rewardButton = GetChildComponent<Button>("ButtonReward");
            rewardButtonText = rewardButton.GetChildComponent<Text>("Text");
            rewardButtonTextValue = rewardButtonText.text;
            rewardButton.onClick.AddListener(RewardButtonClick);

            xianYuanText = GetChildComponent<Text>("TextXianYuan");
            progressText = GetChildComponent<Text>("TextPlace");
            buttonText = GetChildComponent<Text>("ButtonXianYuan/TextCount");
            content = GetChildComponent<UnityEngine.Transform>("ScrollViewVertical/Viewport/Content");
            exploreDescriptionText = GetChildComponent<Text>("PanelPlace/TextDescription");
            descriptionText = GetChildComponent<Text>("TextDescription");
            // The description is a template filled once with the Min-Max range in green.
            descriptionText.text = string.Format(descriptionText.text, Helper.GetColoredText( string.Format("{0}-{1}", Global.Player.XianYuan.Min, Global.Player.XianYuan.Max), Colors.Green));
            ProgressBar = AttachUIToChild<ProgressBarUI>("ProgressBar");

            if (Global.Player.TianDaoGifts.Count > 0)
            {
                rewardButtonText.text = string.Format("{0}({1})", rewardButtonTextValue , Global.Player.TianDaoGifts.Count);
            }
            else
            {
                rewardButtonText.text = rewardButtonTextValue;
            }
            AddFudis();

            MessageCenter.AddMsgListener("RETREIVEGIFT", GiftRetreived);
            MessageCenter.AddMsgListener("XianYuanChanged", UpdateUI);
            MessageCenter.AddMsgListener("EXPLOREFUDI", ExploreFudi);

            CharactorManager.RequestExploreStatus();
            CharactorManager.CheckFudiSweepStatus();
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("RETREIVEGIFT", GiftRetreived);
            MessageCenter.RemoveMsgListener("XianYuanChanged", UpdateUI);
            MessageCenter.RemoveMsgListener("EXPLOREFUDI", ExploreFudi);
        }

        protected override void UpdateCore()
        {
            if (Global.Player.TianDaoGifts.Count > 0)
            {
                rewardButtonText.text = string.Format("{0}({1})", rewardButtonTextValue, Global.Player.TianDaoGifts.Count);
            }
            else
            {
                rewardButtonText.text = rewardButtonTextValue;
            }

            if(showFailedMessage)
            {
                this.exploreDescriptionText.gameObject.SetActive(true);

                showFailedMessage = false;
            }
            else
            {
                this.exploreDescriptionText.gameObject.SetActive(false);
            }

            if (Global.Player.XianYuan.ExploreTask != null)
            {
                var data = GameData.Instance.XianYuans.Find(d => d.Id == Global.Player.XianYuan.ExploreTask.Id);
                // Explore duration is ExploreHours in milliseconds. For test-group players it is
                // divided by 3600, so 2 hours go from 7,200,000 to 2000 ms.
                double milliSeconds = data.ExploreHours * 60 * 60 * 1000;
                if(Global.Player.IsTestGroup)
                {
                    milliSeconds /= (60 * 60);
                }

                // Milliseconds elapsed since the task started, passed to the bar with the duration
                // on each update.
                var offset = (int)(Utility.GetTimestamp() - Global.Player.XianYuan.ExploreTask.StartTime);
                ProgressBar.SetActive(true);
                ProgressBar.Initialize(offset, (int)milliSeconds);
                // The handler is added only while OnFinished is empty, so repeated updates don't
                // subscribe it again.
                if(ProgressBar.OnFinished == null)
                {
                    ProgressBar.OnFinished += ExploreFinished;
                }
            }
            else
            {
                ProgressBar.SetActive(false);
            }

            xianYuanText.text = Global.Player.XianYuan.Total.ToString();

            // Progress counts the player's made sub-items, summed over their items, against all
            // sub-items in every fudi of the game data.
            int total = 0;
            foreach (var data in GameData.Instance.XianYuans)
            {
                total += data.SubItems.Count;
            }

            int made = 0;
            foreach (var data in Global.Player.XianYuan.Items)
            {
                made += data.MadeItems;
            }
            progressText.text = string.Format("{0}/{1}", made, total);

            buttonText.text = string.Format("({0}/{1})", Global.Player.XianYuan.Count, GameData.Instance.CommonConfig.DailyXianYuanCount);
            NeedUpdate = false;
        }

        void GetXianYuan()
        {
            // Test-group players skip the daily count check.
            if (Global.Player.XianYuan.Count < GameData.Instance.CommonConfig.DailyXianYuanCount || Global.Player.IsTestGroup)
            {
                CharactorManager.GetXianYuan();
            }
            else
            {
                MessageManager.AddMessage("没有获得任何仙缘，每百年增加1次机缘", "");
            }
        }

        void UpdateUI(object obj)
        {
            NeedUpdate = true;
        }

        void AddFudis()
        {
            UIManager.RemoveChildren(content);

            // Shows every fudi the player's level allows plus the first locked one met in list
            // order; later locked ones are skipped. For example, with required levels 1, 5 and 10
            // and player level 4, fudis 1 and 5 are shown and 10 is not.
            var haveLocked = false;
            foreach (var data in GameData.Instance.XianYuans)
            {
                if(data.RequiredLevel <= Global.Player.Level || !haveLocked)
                {
                    CreateChildUIFromPrefab<XianYuanItemUI>(content, (ui) =>
                    {
                        ui.Set("xianYuanData", data);
                    });
                    if(data.RequiredLevel > Global.Player.Level)
                    {
                        haveLocked = true;
                    }
                }
            }
        }

        void ExploreFudi(object obj)
        {
            var fudiId = (int)obj;

            var findData = Global.Player.XianYuan.Items.Find(d => d.Id == fudiId);

            // The failed message is flagged only when this fudi already has explored times
            // recorded; either way the screen refreshes.
            if(findData != null && findData.ExploredTimes > 0)
            {
                showFailedMessage = true;
            }
            

            NeedUpdate = true;
        }

        void ExploreFinished()
        {
            // When the bar completes, explore status is requested again.
            CharactorManager.RequestExploreStatus();
        }

        void RewardButtonClick()
        {
            UIManagerAdaptor.ShowUI<RewardUI>();
        }

        void GiftRetreived(object obj)
        {
            NeedUpdate = true;
        }
    }
}
