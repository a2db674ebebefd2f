/*
 * Builds the LunHui screen. LunHuiUI lists entries chosen by player level and keeps a learned
 * count and buff summary current through message listeners. Each LunHuiItemUI shows one entry. On
 * a confirmed click it calls CharactorManager.LunHui and waits for a "LunHui" message. The
 * callback only stores the result and sets NeedUpdate. UpdateCore then shows the outcome dialog,
 * and on success it restores the player and opens MainUI.
 */
namespace DorraTec.Client.UI
{
    using System;
    using Data;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using DorraTec.Client.Managers;

    /// <summary>
    /// One LunHui entry, created by LunHuiUI.FillContent, which sets "lunHuiData" on it before
    /// StartCore reads that value.
    /// </summary>
    public class LunHuiItemUI : BaseUI
    {
        private UIBehaviour hideItemUIBehaviour;
        private Text lunHuiNameText;
        private Text lunHuiCountText;
        private Button lunHuiButton;
        private Text lunHuiDescriptionText;
        private Text lunHuiBuffText;
        private LunHuiData lunHuiData;
        /// <summary>
        /// LunHuiCallback writes this outcome and UpdateCore reads it; None means no reply has
        /// arrived yet.
        /// </summary>
        private LunHuiResult lunHuiResult = LunHuiResult.None;
        private Text lunHuiStatusText;

        protected override void StartCore()
        {
            this.hideItemUIBehaviour = this.GetChildComponent<UIBehaviour>("HideItem");
            this.lunHuiNameText = this.GetChildComponent<Text>("TextName");
            this.lunHuiCountText = this.GetChildComponent<Text>("TextCount");
            this.lunHuiBuffText = this.GetChildComponent<Text>("TextBuff");
            this.lunHuiDescriptionText = this.GetChildComponent<Text>("TextDescription");
            this.lunHuiButton = this.GetChildComponent<Button>("ButtonAction");
            this.lunHuiStatusText = this.GetChildComponent<Text>("TextStatus");

            this.lunHuiData = this.Get<LunHuiData>("lunHuiData");
            // An entry counts as learned when its Id is in the player's learned list. Learned
            // entries show the status label instead of the action button, so no click handler is
            // attached for them.
            var isLearned = Global.Player.LunHui.LunHuis.Contains(lunHuiData.Id);
            if (isLearned)
            {
                this.lunHuiButton.gameObject.SetActive(false);
                this.lunHuiStatusText.gameObject.SetActive(true);
            }
            else
            {
                this.lunHuiButton.onClick.AddListener(this.LunHuiButtonClick);
            }
            this.lunHuiNameText.text = Helper.GetColoredText(this.lunHuiData.Name, this.lunHuiData.ColorId);
            this.lunHuiCountText.text = string.Format("{0}/1", isLearned ? 1 : 0);
            // The label's existing text is the format template, and {0} becomes the buff value
            // plus a percent sign; for example, Buff 20 gives "20%".
            this.lunHuiBuffText.text = string.Format(this.lunHuiBuffText.text, string.Format("{0}%", this.lunHuiData.Buff));
            this.lunHuiDescriptionText.text = this.lunHuiData.Description;

            // Example: with level 650 and a first RequiredLevel of 500, integer division gives
            // (650 - 500) / 100 = 1, and adding 2 gives 3. So only the entry with Id 3 shows the
            // hidden notice panel.
            var startLunhuiId = (Global.Player.Level - GameData.Instance.LunHuis[0].RequiredLevel) / 100 + 1 + 1;
            if (this.lunHuiData.Id == startLunhuiId)
            {
                // The notice names the level entry whose Level equals this entry's RequiredLevel,
                // followed by its SubLevel.
                var lunHuiLevel = GameData.Instance.Levels.Find(l => l.Level == this.lunHuiData.RequiredLevel);
                var notice = this.hideItemUIBehaviour.GetChildComponent<Text>("TextNotice");
                notice.text = lunHuiLevel.Name + lunHuiLevel.SubLevel + "开启";
                this.hideItemUIBehaviour.gameObject.SetActive(true);
            }
        }
        protected override void UpdateCore()
        {
            // NeedUpdate is cleared first so that one callback leads to one pass; lunHuiResult
            // itself is not reset here.
            this.NeedUpdate = false;
            if (this.lunHuiResult != LunHuiResult.None)
            {
                switch (this.lunHuiResult)
                {
                    case LunHuiResult.Successded:
                        // The label refresh, the player restore and the switch to MainUI run only
                        // when the player confirms the success dialog.
                        UIManager.ShowNormalDialog("恭喜道友成功开启轮回，祝道友仙运隆昌", DialogButtons.OK, () =>
                        {
                            this.lunHuiCountText.text = string.Format("{0}/1", Global.Player.LunHui.LunHuis.Contains(this.lunHuiData.Id) ? 1 : 0);
                            this.lunHuiBuffText.text = Helper.GetColoredText(string.Format(this.lunHuiBuffText.text, string.Format("{0}%", this.lunHuiData.Buff)), this.lunHuiData.ColorId);
                            Global.Player.Restore();
                            UIManagerAdaptor.ShowUI<MainUI>();
                        });
                        UIManager.HideLoadingUI();
                        break;
                    case LunHuiResult.Failed:
                        UIManager.ShowNormalDialog("开启轮回失败", DialogButtons.OK);
                        UIManager.HideLoadingUI();
                        break;
                    default:
                        break;
                }
            }
        }

        private void LunHuiButtonClick()
        {
            UIManager.ShowNormalDialog("渡过轮回劫会使修炼速度加快，但必须回到修真界最底层开始修炼，并清空修为和顿悟点，重置所有修炼进度，道友确定需要开启轮回吗？", DialogButtons.OK | DialogButtons.Cancel, () =>
            {
                CharactorManager.LunHui(this.lunHuiData.Id);
                // Removing the listener before adding it keeps a single subscription even if the
                // dialog is confirmed more than once.
                MessageCenter.RemoveMsgListener("LunHui", LunHuiCallback);
                MessageCenter.AddMsgListener("LunHui", LunHuiCallback);
            });
        }

        protected override void DestroyCore()
        {
            // Drops the listener if the item is destroyed before the reply arrives.
            MessageCenter.RemoveMsgListener("LunHui", LunHuiCallback);
        }

        private void LunHuiCallback(object obj)
        {
            UIManager.HideLoadingUI();
            // The listener is one-shot: it removes itself so later "LunHui" messages no longer
            // reach this item.
            MessageCenter.RemoveMsgListener("LunHui", LunHuiCallback);
            // The payload must be a boxed LunHuiResult; any other type makes the unboxing cast
            // throw.
            this.lunHuiResult = (LunHuiResult)obj;
            this.NeedUpdate = true;
        }
    }

    /// <summary>
    /// Screen that lists LunHui entries with a learned count and the player's combined buff string.
    /// </summary>
    public class LunHuiUI : BaseUI
    {
        private Transform contentTransform;
        private Text lunHuiCountText;
        private Text lunHuiBuffText;

        protected override bool IsReturnable
        {
            get
            {
                return true;
            }
        }

        protected override void StartCore()
        {
            this.contentTransform = this.GetChildComponent<Transform>("ScrollViewVertical/Viewport/Content");
            this.lunHuiCountText = this.GetChildComponent<Text>("PanelLunHui/TextCount");
            this.lunHuiBuffText = this.GetChildComponent<Text>("PanelBuffer/TextBuffer");

            this.FillContent();
            // Experience and DAOHANGCHANGED messages only set NeedUpdate, so the header texts
            // refresh on the next update. The item list is built once, here.
            MessageCenter.AddMsgListener("ExpChanged", UpdateUI);
            MessageCenter.AddMsgListener("DAOHANGCHANGED", UpdateUI);

            CharactorManager.CheckDaoHangWuDaoStatus();
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("DAOHANGCHANGED", UpdateUI);
            MessageCenter.RemoveMsgListener("ExpChanged", UpdateUI);
        }

        protected override void UpdateCore()
        {
            this.lunHuiCountText.text = string.Format("{0}/{1}", Global.Player.LunHui.LunHuis.Count, GameData.Instance.LunHuis.Count);
            this.lunHuiBuffText.text = Global.Player.LunHui.BuffString;
            this.NeedUpdate = false;
        }
        private void UpdateUI(object obj)
        {
            this.NeedUpdate = true;
        }

        private void FillContent()
        {
            UIManager.RemoveChildren(this.contentTransform);
            // Example: level 650 gives 6 - 4 + 1 = 3, and level 600 gives 6 - 4 + 0 = 2. At level
            // 400 or below the result is 0 or negative, so the loop adds nothing.
            var allLunhuiShow = Global.Player.Level / 100 - 4 + (Global.Player.Level % 100 == 0 ? 0 : 1);
            for (int i = 1; i <= allLunhuiShow; i++)
            {
                var lunHuiData = GameData.Instance.LunHuis.Find(d => d.Id == i);
                // Only the last two Ids up to the computed count are shown, for example 2 and 3
                // when the count is 3. Ids with no data are skipped.
                if (lunHuiData == null || i < allLunhuiShow - 1)
                {
                    continue;
                }
                this.CreateChildUIFromPrefab<LunHuiItemUI>(this.contentTransform, ui => ui.Set("lunHuiData", lunHuiData));
            }
        }
    }
}
