/*
 * Shows one DaoGuoItem as a row in the list built by DaoGuoUI.FillContent, and reads that item
 * from the "daoGuo" key that FillContent sets on the row. StartCore caches the row's labels and
 * its DaoGuoData (looked up by the item's Quality), and prebuilds the upgrade-cost and sell texts.
 * The buttons send the item's Id to CharactorManager. Results come back as MessageCenter messages,
 * whose handlers rebuild the cached texts and set NeedUpdate. UpdateCore then writes every label
 * from those cached strings and the item's current state. DestroyCore removes each listener that
 * StartCore added, under the same message name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;
using UnityEngine.Events;
using DorraTec.Data;
using DorraTec.Client.Managers;

namespace DorraTec.Client.UI
{
    public class DaoGuoItemUI : BaseUI
    {
        private Text nameText;
        private Text countText;
        private Button upgradeButton;
        private Text typeText;
        private Text buffText;
        private Text costText;
        private Text sellText;
        private Button sellButton;

        private Button jiHuoButton;
        private Text jiHuoButtonText;
        private readonly string activeString = "已激活";
        private readonly string inactiveString = "激活";

        private DaoGuoItem daoGuo;
        private int daoYuanBuff;
        private DaoGuoData daoGuoData;

        private string upgradeCostText;
        private string daoGuoSellText;

        /// <summary>
        /// Matches the DaoGuoData whose Id equals the item's Quality, the same test that the lookup
        /// in StartCore uses.
        /// </summary>
        bool eq(DaoGuoData d) => d.Id == daoGuo.Quality;

        protected override void StartCore()
        {
            nameText = GetChildComponent<Text>("PanelTwoTextAndButton/TextName");
            countText = GetChildComponent<Text>("PanelTwoTextAndButton/TextCount");
            upgradeButton = GetChildComponent<Button>("PanelTwoTextAndButton/ButtonAction");
            typeText = GetChildComponent<Text>("PanelDaoGuo/TextType");
            buffText = GetChildComponent<Text>("PanelDaoGuo/TextBuff");
            costText = GetChildComponent<Text>("PanelDaoGuo/TextCost");
            sellText = GetChildComponent<Text>("PanelDaoGuo/TextSell");
            sellButton = GetChildComponent<Button>("PanelDaoGuo/ButtonSell");

            jiHuoButton = GetChildComponent<Button>("PanelJihuoDaoGuo/ButtonUse");
            jiHuoButtonText = GetChildComponent<Text>("PanelJihuoDaoGuo/ButtonUse/Text");
        
            upgradeButton.onClick.AddListener(UpgradeButtonClick);
            sellButton.onClick.AddListener(SellButtonClick);
            jiHuoButton.onClick.AddListener(JiHuoDaoGuoButtonClick);

            // Read only here, so every buff line this row builds uses the DaoYuanBuff value from
            // when the row started.
            daoYuanBuff = Global.Player.DaoGuo.DaoYuanBuff;
            daoGuo = Get<DaoGuoItem>("daoGuo");
            daoGuo.Restore();
            // Quality, not Id, selects the data entry, and the lookup may return null, so the text
            // building below is guarded.
            daoGuoData = GameData.Instance.DaoGuos.Find(d => d.Id == daoGuo.Quality);
            if (daoGuoData != null)
            {
                // Experience cost grows with level: UpgradeExp × (UpgradeExpConsume + DaoGuoCost ×
                // Level); e.g. consume 10, DaoGuoCost 2 and level 3 give 16 × UpgradeExp. The
                // second cost, UpgradeDunWuConsume, is flat and does not depend on level.
                upgradeCostText = string.Concat(
                    "升级消耗\r\n修为 ",
                    (Global.Player.Exp.UpgradeExp * (daoGuoData.UpgradeExpConsume + GameData.Instance.CommonConfig.DaoGuoCost * daoGuo.Level)).ToUnitString(GameData.Instance.Units, Colors.Green), "",
                    "\r\n顿悟点 ", daoGuoData.UpgradeDunWuConsume.ToString().GetColoredText(Colors.Green));

                // The sell value is half of UpgradeDunWuConsume × Level; e.g. a consume of 4 at
                // level 3 gives 12 / 2 = 6.
                daoGuoSellText = string.Concat(
                    "吞噬该道果获得 顿悟点 ",
                    (daoGuoData.UpgradeDunWuConsume * daoGuo.Level / 2).ToString().GetColoredText(Colors.Green));
            }

            // An active fruit cannot be sold, so its sell button is hidden; UpdateCore repeats
            // this check on every redraw.
            sellButton.gameObject.SetActive(!daoGuo.IsActive);
            // An activation change only flags a redraw; the cached cost and sell texts stay as
            // they are.
            MessageCenter.AddMsgListener("JiHuoDaoGuoStatus", SetToUpdate);
            // A player upgrade changes UpgradeExp, which is part of the cost formula, so the cost
            // text has to be rebuilt.
            MessageCenter.AddMsgListener("UpgradePlayer", UpgradePlayerCallback);
            MessageCenter.AddMsgListener("UpgradeDaoGuo", UpgradeDaoGuoCallback);
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("JiHuoDaoGuoStatus", SetToUpdate);
            MessageCenter.RemoveMsgListener("UpgradePlayer", UpgradePlayerCallback);
            MessageCenter.RemoveMsgListener("UpgradeDaoGuo", UpgradeDaoGuoCallback);
        }

        protected override void UpdateCore()
        {
            // Clears the redraw flag; the message handlers set it again when something changes.
            NeedUpdate = false;
            nameText.text = daoGuo.GetName() + "之道果·".GetColoredText(daoGuoData.ColorId) + daoGuo.GetQualityName();
            jiHuoButtonText.text = daoGuo.IsActive ? activeString : inactiveString;
            sellButton.gameObject.SetActive(!daoGuo.IsActive);

            if (daoGuoData != null)
            {
                // Shows the level as current/max, e.g. "3/10".
                countText.text = string.Format("{0}/{1}", daoGuo.Level, daoGuoData.MaxLevel);
                typeText.text = "道源【" + daoGuo.GetDaoYuan() + "】，克制【" + daoGuo.GetRestrainedDaoYuan() + "】";
                buffText.text = GetDaoGuoBuffText(daoGuo.AttributeTypes);
                costText.text = upgradeCostText;
                sellText.text = daoGuoSellText;
                // Hidden once the item reaches MaxLevel, so no upgrade request can be sent from a
                // full-level row.
                upgradeButton.gameObject.SetActive(daoGuo.Level < daoGuoData.MaxLevel);
            }
        }

        /// <summary>
        /// Ignores obj and rebuilds the level-dependent cost text from the current player and item.
        /// It redraws only when the data entry exists.
        /// </summary>
        private void UpgradePlayerCallback(object obj)
        {
            if (daoGuoData != null)
            {
                upgradeCostText = string.Concat(
                    "升级消耗\r\n修为 ",
                    (Global.Player.Exp.UpgradeExp * (daoGuoData.UpgradeExpConsume + GameData.Instance.CommonConfig.DaoGuoCost * daoGuo.Level)).ToUnitString(GameData.Instance.Units, Colors.Green), "",
                    "\r\n顿悟点 ", daoGuoData.UpgradeDunWuConsume.ToString().GetColoredText(Colors.Green));

                SetToUpdate();
            }
        }

        /// <summary>
        /// This message reaches every fruit row, and the sell and cost texts are rebuilt on each
        /// row whatever fruit was upgraded.
        /// </summary>
        private void UpgradeDaoGuoCallback(object obj)
        {
            DaoGuoUpgradeResponseModel model = (DaoGuoUpgradeResponseModel)obj;
            DaoGuoUpgradeResult result = model.UpgradeResult;
            // Uses the reported result to hide the button right away; UpdateCore later applies the
            // Level < MaxLevel check as well.
            upgradeButton.gameObject.SetActive(result != DaoGuoUpgradeResult.FullLevel);

            // Reads the item's current Level, which DaoGuoUI.UpgradeDaoGuoCallback writes from
            // model.DaoGuoLevel when it handles the same message.
            daoGuoSellText = string.Concat(
                    "吞噬该道果获得 顿悟点 ",
                    (daoGuoData.UpgradeDunWuConsume * daoGuo.Level / 2).ToString().GetColoredText(Colors.Green));

            // Rebuilds the level-dependent cost text and asks for a redraw.
            UpgradePlayerCallback(obj);
        }

        private void JiHuoDaoGuoButtonClick()
        {
            // Sends only the Id; the label changes when a JiHuoDaoGuoStatus message flags a
            // redraw.
            CharactorManager.JiHuoDaoGuo(daoGuo.Id);
        }

        private void SellButtonClick()
        {
            // The confirmation text reuses the name label, colour markup included. The sell
            // request is passed as the dialog's delegate instead of being sent directly.
            UIManager.ShowNormalDialog("是否吞噬" + nameText.text + "?", DialogButtons.YesNo,
            delegate()
            {
                CharactorManager.SellDaoGuo(daoGuo.Id);
            });
        }

        private void UpgradeButtonClick()
        {
            CharactorManager.UpgradeDaoGuo(daoGuo.Id);
        }

        private string GetDaoGuoBuffText(List<int> attributeTypes)
        {
            StringBuilder buffBuilder = new StringBuilder();
            List<BaseData> types = GameData.Instance.ShuXingTypes;
            // Maps the fruit's Type to a DaoXin Id in blocks of nine; with an integer Type, 1–9
            // give 1 and 10–18 give 2.
            DaoXinData daoXin = GameData.Instance.DaoXins.Find(d => d.Id == (daoGuo.Type - 1) / 9 + 1);
            // Base DaoGuoBuff of the DaoXin plus Buff per level; e.g. 5 + 1.5 × 4 = 11. Every
            // attribute listed gets this same value.
            double buff = daoXin.DaoGuoBuff + daoGuoData.Buff * daoGuo.Level;
            foreach (int type in attributeTypes)
            {
                buffBuilder.Append(types.Find(t => t.Id == type).Name);
                buffBuilder.Append(" +");
                buffBuilder.Append(buff.ToString());
                buffBuilder.Append("%");
                // The DaoYuan bonus is shown as a separate note and is not added into buff.
                if (daoYuanBuff > 0)
                {
                    buffBuilder.Append(" (道源+");
                    buffBuilder.Append(daoYuanBuff.ToString());
                    buffBuilder.Append("%)");
                }
                // Each attribute ends with a line break, so the returned text ends with one too.
                buffBuilder.AppendLine();
            }
            return buffBuilder.ToString();
        }

        private void SetToUpdate()
        {
            NeedUpdate = true;
        }
    }
}
