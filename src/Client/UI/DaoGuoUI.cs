/*
 * Shows the player's fruit list with a count header and a DaoYuan header. StartCore fills both
 * headers, formats the description template from location data, and creates one DaoGuoItemUI row
 * per item. Message handlers recompute the cached count and daoYuan strings, or patch item levels,
 * and then set NeedUpdate. UpdateCore copies those strings into the labels. Only TunShiDaoGuo
 * rebuilds the rows, because it changes the item list.
 */
using System;
using UnityEngine.UI;
using DorraTec.Data;

namespace DorraTec.Client.UI
{
    public class DaoGuoUI : BaseUI
    {
        protected override bool IsReturnable { get { return true; } }
        private Text countText;
        private Text daoYuanText;
        private Text descriptionText;
        private UnityEngine.Transform contentTransform;
        private string count;
        private string daoYuan;
        private readonly string description;
        private Player player;

        protected override void StartCore()
        {
            countText = GetChildComponent<Text>("PanelDaoGuo/TextDaoGuo");
            daoYuanText = GetChildComponent<Text>("PanelDaoYuan/TextDaoYuan");
            descriptionText = GetChildComponent<Text>("TextDescription");
            contentTransform = GetChildComponent<UnityEngine.Transform>("PanelContent/ScrollViewVertical/Viewport/Content");

            MessageCenter.AddMsgListener("DaoGuoStatus", SetToUpdateUI);
            MessageCenter.AddMsgListener("UpgradeDaoGuo", UpgradeDaoGuoCallback);
            MessageCenter.AddMsgListener("TunShiDaoGuo", TunShiDaoGuo);

            player = Global.Player;
            LocationData location = GameData.Instance.Locations.Find(l => l.Id == player.GetLunHuiLocation());
            // Owned count over the cap for the player's LunHui location, e.g. "3/5". It is stored
            // in the field as well, so UpdateCore can redraw it.
            count = countText.text = string.Format("{0}/{1}", player.DaoGuo.DaoGuoCount, location.HasDaoGuoCount);
            // The active DaoYuan name, followed by " +N%" only when the buff is positive.
            daoYuan = daoYuanText.text = player.DaoGuo.ActiveDaoYuanName +
                (player.DaoGuo.DaoYuanBuff > 0 ? string.Format(" +{0}%", player.DaoGuo.DaoYuanBuff) : string.Empty);
            // The label's own prefab text serves as the format template, with {0} the cap and {1}
            // the active count. It is formatted once here, because the result replaces the
            // template.
            descriptionText.text = string.Format(descriptionText.text, location.HasDaoGuoCount, location.ActiveDaoGuoCount);
            FillContent();
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("DaoGuoStatus", SetToUpdateUI);
            MessageCenter.RemoveMsgListener("UpgradeDaoGuo", UpgradeDaoGuoCallback);
            MessageCenter.RemoveMsgListener("TunShiDaoGuo", TunShiDaoGuo);
        }

        void TunShiDaoGuo(object obj)
        {
            // The rows are rebuilt first because the item list has changed; after that the header
            // strings are recomputed.
            FillContent();
            SetToUpdateUI(obj);
        }

        protected override void UpdateCore()
        {
            countText.text = count;
            daoYuanText.text = daoYuan;
            NeedUpdate = false;
        }

        private void SetToUpdateUI(object obj)
        {
            LocationData location = GameData.Instance.Locations.Find(l => l.Id == player.GetLunHuiLocation());
            count = string.Format("{0}/{1}", player.DaoGuo.DaoGuoCount, location.HasDaoGuoCount);
            daoYuan = player.DaoGuo.ActiveDaoYuanName + (player.DaoGuo.DaoYuanBuff > 0 ? string.Format(" +{0}%", player.DaoGuo.DaoYuanBuff) : string.Empty);
            NeedUpdate = true;
        }

        private void UpgradeDaoGuoCallback(object obj)
        {
            DaoGuoUpgradeResponseModel model = (DaoGuoUpgradeResponseModel)obj;
            DaoGuoItem daoGuoItem = player.DaoGuo.Items.Find(d => d.Id == model.DaoGuoId);
            // Writes the new level into the list entry, which is the same object the matching row
            // read through "daoGuo". Restore is then called on the player's collection.
            player.DaoGuo.Items[player.DaoGuo.Items.IndexOf(daoGuoItem)].Level = model.DaoGuoLevel;
            player.DaoGuo.Restore();
            NeedUpdate = true;
        }

        private void FillContent()
        {
            // Clears the old rows so a rebuild does not duplicate them.
            UIManager.RemoveChildren(contentTransform);
            foreach (DaoGuoItem daoGuo in player.DaoGuo.Items)
            {
                CreateChildUIFromPrefab<DaoGuoItemUI>(contentTransform, delegate (DaoGuoItemUI ui)
                {
                    // Each row gets its item under the key that DaoGuoItemUI.StartCore reads.
                    ui.Set("daoGuo", daoGuo);
                });
            }
        }
    }
}
