/*
 * Shows one DaoXin entry from its DaoXinData and switches between two modes based on the player's
 * matching DaoXinItem. While the item is not full it shows the cost text and the WuDao button.
 * Once full it shows the status, the RongHe count and the RongHeTianDao button instead. StartCore
 * stores the required level under "level", runs the base start, caches the widgets and listens for
 * DaoXin and RONGHETIANDAO, and both of these only set NeedUpdate. Both button handlers refuse
 * while a learn task or a RongHe task is running, and they call CharactorManager only after all
 * their checks pass.
 */
using DorraTec.Data;
using DorraTec.Client.Managers;
using UnityEngine.UI;

namespace DorraTec.Client.UI
{
    public class DaoXinItemUI : LockableItemUI
    {
        private Text nameText;
        private Text descText;
        private Text buffText;
        private Text costText;
        private Text statusText;
        private Text rongHeCountText;
        private Button wuDaoButton;
        private Button rongHeTianDaoButton;

        private string standardCostText;
        private DaoXinData data;
        protected override void StartCore()
        {
            data = Get<DaoXinData>("daoXinData");
            Set("level", data.RequiredLevel);

            base.StartCore();

            nameText = GetChildComponent<Text>("TextName");
            descText = GetChildComponent<Text>("TextCount");
            wuDaoButton = GetChildComponent<Button>("PanelTwoTextAndButton/ButtonAction");
            buffText = GetChildComponent<Text>("TextBuff");
            costText = GetChildComponent<Text>("TextCost");
            statusText = GetChildComponent<Text>("TextStatus");
            rongHeTianDaoButton = GetChildComponent<Button>("PanelFillTwoText/ButtonAction");
            rongHeCountText = GetChildComponent<Text>("TextRongHeCount");

            // The cost label's designed text is kept as a format template. UpdateCore fills its
            // placeholders with the sub-item level name and the required DaoXin count, always
            // starting from the template rather than from the last result.
            standardCostText = costText.text;

            rongHeTianDaoButton.onClick.AddListener(RongHeTianDaoClick);
            wuDaoButton.onClick.AddListener(WuDaoClick);

            MessageCenter.AddMsgListener("DaoXin", StatusChanged);
            MessageCenter.AddMsgListener("RONGHETIANDAO", StatusChanged);
        }

        protected override void UpdateCore()
        {
            nameText.text = Helper.GetColoredText(data.Name, data.ColorId);
            descText.text = data.Description;

            var item = Global.Player.DaoXin.DaoXinItems.Find(d => d.Id == data.Id);
            // When the player has no entry for this id yet, a fresh item with this id is built and
            // restored, so the same fields can be read as for an owned item. It is not added to
            // the player's list.
            if (item == null)
            {
                item = new DaoXinItem();
                item.Id = data.Id;
                item.Restore();
            }
            if (item.MadeItems == 0)
                buffText.text = "尚未感悟天道";
            else
                buffText.text = Helper.GetColoredText(item.SubItems, data.ColorId);

            UpdateUIStatus(item.IsFull);

            if (item.IsFull)
            {
                // The RongHe limit is the player's total DaoXin divided by MixTianDao. For
                // example, a total of 30 with MixTianDao 10 gives 3, shown as "0/3" before any
                // fusion.
                var maxCount = Global.Player.DaoXin.TotalCount / data.MixTianDao;
                rongHeCountText.text = $"{item.RongHeTimes}/{maxCount}";
            }
            else
            {
                costText.text = string.Format(standardCostText,
                    Helper.GetColoredText(item.SubItemRequiredLevelName, Colors.Green),
                    Helper.GetColoredText(item.RequiredDaoXins.ToString(), Colors.Green));
            }

            NeedUpdate = false;
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("DaoXin", StatusChanged);
            MessageCenter.RemoveMsgListener("RONGHETIANDAO", StatusChanged);
        }

        private void StatusChanged(object obj)
        {
            NeedUpdate = true;
        }

        private void UpdateUIStatus(bool isFull)
        {
            // Each widget of one mode is shown exactly when the other mode's widgets are hidden,
            // so only one mode is ever visible.
            costText.gameObject.SetActive(!isFull);
            wuDaoButton.gameObject.SetActive(!isFull);
            statusText.gameObject.SetActive(isFull);
            rongHeCountText.gameObject.SetActive(isFull);
            rongHeTianDaoButton.gameObject.SetActive(isFull);
        }

        private void WuDaoClick()
        {
            if (Global.Player.DaoXin.LearnTask != null)
            {
                MessageManager.AddMessage("正在悟道！", Colors.Red);
                return;
            }
            if (Global.Player.DaoXin.RongHeTask != null)
            {
                MessageManager.AddMessage("正在融合天道！", Colors.Red);
                return;
            }
            CharactorManager.WuDao(data.Id);
        }

        private void RongHeTianDaoClick()
        {
            if (Global.Player.DaoXin.LearnTask != null)
            {
                MessageManager.AddMessage("正在悟道！请稍后尝试", Colors.Red);
                return;
            }
            if (Global.Player.DaoXin.RongHeTask != null)
            {
                MessageManager.AddMessage("正在融合天道！请稍后尝试", Colors.Red);
                return;
            }

            var item = Global.Player.DaoXin.DaoXinItems.Find(d => d.Id == data.Id);
            var maxCount = Global.Player.DaoXin.TotalCount / data.MixTianDao;
            // This is the same limit as the count shown in UpdateCore, and reaching it stops the
            // request.
            if (item.RongHeTimes >= maxCount)
            {
                MessageManager.AddMessage("融合次数已达当日上限！请次日尝试", Colors.Red);
                return;
            }

            // The DaoGuo cap comes from the location with the id returned by the player's
            // GetLunHuiLocation. Once the player's DaoGuo count reaches that location's
            // HasDaoGuoCount, fusion is refused.
            var location = GameData.Instance.Locations.Find(l => l.Id == Global.Player.GetLunHuiLocation());
            if (Global.Player.DaoGuo.DaoGuoCount >= location.HasDaoGuoCount)
            {
                MessageManager.AddMessage("由于天道压制，目前已达个人道果领悟上限", Colors.Red);
                return;
            }
            CharactorManager.RongHeTianDao(data.Id);
        }
    }
}
