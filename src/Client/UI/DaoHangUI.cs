/*
 * Shows the player's DaoHang screen: a header with the DaoXin total, current experience and
 * DaoHangValue, and a DaoHangItemUI row for every DaoHangItem. The rows are created once in
 * StartCore. ExpChanged and DAOHANGCHANGED messages only flag the header for a redraw in
 * UpdateCore. After the rows and listeners are set up, StartCore asks CharactorManager for a WuDao
 * status check.
 */
using UnityEngine.UI;
using DorraTec.Data;
using DorraTec.Client.Managers;

namespace DorraTec.Client.UI
{
    public class DaoHangUI : BaseUI
    {
        protected override bool IsReturnable { get { return true; } }
        private Text daoXinText;
        private Text daoHangText;
        private Text expText;
        private UnityEngine.Transform contentTransform;
        
        protected override void StartCore()
        {
            daoXinText = GetChildComponent<Text>("TextDaoXin");
            daoHangText = GetChildComponent<Text>("TextDaoHang");
            expText = GetChildComponent<Text>("TextExp");
            contentTransform = GetChildComponent<UnityEngine.Transform>("ScrollViewVertical/Viewport/Content");
            FillContent();
            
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
            daoXinText.text = Global.Player.DaoXin.TotalCount.ToString();
            expText.text = Global.GetExpDisplayString(Global.Player.Exp.CurrentExp, Colors.Green, 0);
            daoHangText.text = Global.Player.DaoHangValue;
            NeedUpdate = false;
        }

        private void FillContent()
        {
            UIManager.RemoveChildren(contentTransform);
            foreach (DaoHangItem daoHang in Global.Player.DaoHang.Items)
            {
                // Both data entries share the item's Id and are handed to the row under the keys
                // that DaoHangItemUI.StartCore reads.
                DaoXinData daoXinData = GameData.Instance.DaoXins.Find(d => d.Id == daoHang.Id);
                DaoHangData daoHangData = GameData.Instance.DaoHangs.Find(d => d.Id == daoHang.Id);
                CreateChildUIFromPrefab<DaoHangItemUI>(contentTransform, delegate (DaoHangItemUI ui)
                {
                    ui.Set("daoHangItem", daoHang);
                    ui.Set("daoXinData", daoXinData);
                    ui.Set("daoHangData", daoHangData);
                });
            }
        }

        private void UpdateUI(object obj)
        {
            NeedUpdate = true;
        }
    }
}
