/*
 * Runs the practice hub screen. StartCore wires one button per feature screen, each opening its
 * screen through UIManagerAdaptor.ShowUI, and it fills a log of the player's recorded events.
 * SetButtonsStatus runs at start and on every UpdateCore. It hides each feature button until the
 * player reaches the level of that feature's first entry, and it highlights the name when
 * SetButtonStatus finds something new to make. The ShiDao button checks a level threshold before
 * opening its screen, and the title button shows only if the player holds at least one title.
 */
namespace DorraTec.Client.UI
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Data;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class PracticeUI : BaseUI
    {
        private Text logText;

        private Button liandanButton;
        private Button lianqiButton;
        private Button ziZhiButton;
        private Button bodyButton;
        private Button soulButton;
        private Button gongfaButton;
        private Button benmingButton;
        private Button zhenfaButton;
        private Button fuzhouButton;
        private Button kuileiButton;
        private Button chongwuButton;
        private Button lilianButton;
        private Button zongmenButton;
        private Button daotuButton;
        private Button daolvButton;
        private Button zhuanshengButton;
        private Button settingButton;
        private Button chengHaoButton;
        private Button shiDaoButton;
        private Button mijingButton;

        protected override bool IsReturnable
        {
            get
            {
                return true;
            }
        }

        protected override void StartCore()
        {
            // Each of these buttons opens its screen directly; SetButtonsStatus sets their
            // visibility and label text afterwards.
            this.liandanButton = this.GetChildComponent<Button>("ButtonLianDan");
            this.liandanButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<LianDanUI>());

            this.lianqiButton = this.GetChildComponent<Button>("ButtonLianQi");
            this.lianqiButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<LianQiUI>());

            this.ziZhiButton = this.GetChildComponent<Button>("ButtonZiZhi");
            this.ziZhiButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<ZiZhiUI>());

            this.bodyButton = this.GetChildComponent<Button>("ButtonRouTi");
            this.bodyButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<BodyUI>());

            this.soulButton = this.GetChildComponent<Button>("ButtonLingHun");
            this.soulButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<SoulUI>());

            this.gongfaButton = this.GetChildComponent<Button>("ButtonGongFa");
            this.gongfaButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<GongFaUI>());

            this.benmingButton = this.GetChildComponent<Button>("ButtonBenMing");
            this.benmingButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<BenMingUI>());

            this.zhenfaButton = this.GetChildComponent<Button>("ButtonZhenFa");
            this.zhenfaButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<ZhenFaUI>());

            this.fuzhouButton = this.GetChildComponent<Button>("ButtonZhiFu");
            this.fuzhouButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<FuZhouUI>());

            this.kuileiButton = this.GetChildComponent<Button>("ButtonKuiLei");
            this.kuileiButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<KuiLeiUI>());

            this.chongwuButton = this.GetChildComponent<Button>("ButtonChongWu");
            this.chongwuButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<ChongWuUI>());

            this.lilianButton = this.GetChildComponent<Button>("ButtonLiLian");
            this.lilianButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<LiLianUI>());

            this.zongmenButton = this.GetChildComponent<Button>("ButtonZongMen");
            this.zongmenButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<ZongMenUI>());

            this.daotuButton = this.GetChildComponent<Button>("ButtonDaoTu");
            this.daotuButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<DaoTuUI>());

            this.daolvButton = this.GetChildComponent<Button>("ButtonDaoLv");
            this.daolvButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<DaoLvUI>());

            this.zhuanshengButton = this.GetChildComponent<Button>("ButtonZhuanSheng");
            this.zhuanshengButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<ZhuanShengUI>());

            this.settingButton = this.GetChildComponent<Button>("ButtonSetting");
            this.settingButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<SettingUI>());

            this.chengHaoButton = this.GetChildComponent<Button>("ButtonPlayerTitle");
            this.chengHaoButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<ChengHaoUI>());

            this.shiDaoButton = this.GetChildComponent<Button>("ButtonShiDao");
            // ShiDao opens its screen only through ButtonShiDaoClick, which checks the player's
            // level first.
            this.shiDaoButton.onClick.AddListener(() =>
                {
                    this.ButtonShiDaoClick();
                });
            this.mijingButton = this.GetChildComponent<Button>("ButtonMiJing");
            this.mijingButton.onClick.AddListener(this.MiJingClick);

            // The title button's visibility is decided once, at start; SetButtonsStatus never
            // changes it.
            this.chengHaoButton.gameObject.SetActive(Global.Player.ChengHao.ChengHaos.Count > 0);

            this.SetButtonsStatus();
            this.BuildLog();
        }

        private void ButtonShiDaoClick()
        {
            // Level 201 and above opens ShiDaoUI; below that, a notice dialog is shown instead.
            if (Global.Player.Level >= 201)
            {
                UIManagerAdaptor.ShowUI<ShiDaoUI>();
            }
            else
            {
                UIManager.ShowNormalDialog("当前界面大道稀薄，禁止试道，妖界开启试道", DialogButtons.OK);
            }
        }
        /// <summary>
        /// Recomputes every feature button after the base update, so a level reached while this
        /// screen is open can reveal or highlight buttons.
        /// </summary>
        protected override void UpdateCore()
        {
            base.UpdateCore();
            this.SetButtonsStatus();
        }

        /// <summary>
        /// Checks the sixteen feature buttons; the settings, title, ShiDao and MiJing buttons are
        /// not gated here.
        /// </summary>
        private void SetButtonsStatus()
        {
            this.SetButtonStatus(GameData.Instance.DanYaos, this.liandanButton, FeatureType.LianDan);
            this.SetButtonStatus(GameData.Instance.Equipments, this.lianqiButton, FeatureType.LianQi);
            this.SetButtonStatus(GameData.Instance.ZiZhis, this.ziZhiButton, FeatureType.ZiZhi);
            this.SetButtonStatus(GameData.Instance.Bodies, this.bodyButton, FeatureType.Body);
            this.SetButtonStatus(GameData.Instance.Souls, this.soulButton, FeatureType.Soul);
            this.SetButtonStatus(GameData.Instance.GongFas, this.gongfaButton, FeatureType.GongFa);
            this.SetButtonStatus(GameData.Instance.BenMings, this.benmingButton, FeatureType.BenMing);
            this.SetButtonStatus(GameData.Instance.ZhenFas, this.zhenfaButton, FeatureType.ZhenFa);
            this.SetButtonStatus(GameData.Instance.FuZhous, this.fuzhouButton, FeatureType.FuZhou);
            this.SetButtonStatus(GameData.Instance.KuiLeis, this.kuileiButton, FeatureType.KuiLei);
            this.SetButtonStatus(GameData.Instance.ChongWus, this.chongwuButton, FeatureType.ChongWu);
            this.SetButtonStatus(GameData.Instance.LiLians, this.lilianButton, FeatureType.LiLian);
            this.SetButtonStatus(GameData.Instance.ZongMens, this.zongmenButton, FeatureType.ZongMen);
            this.SetButtonStatus(GameData.Instance.DaoTus, this.daotuButton, FeatureType.DaoTu);
            this.SetButtonStatus(GameData.Instance.DaoLvs, this.daolvButton, FeatureType.DaoLv);
            this.SetButtonStatus(GameData.Instance.ZhuanShengs, this.zhuanshengButton, FeatureType.ZhuanSheng);
        }

        /// <summary>
        /// Sets visibility and highlighting for one feature button from its buff list. Element 0
        /// alone decides visibility, so allBuffs must not be empty; indexing an empty list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void SetButtonStatus(List<BuffFeatureData> allBuffs, Button button, FeatureType featureType)
        {
            var featureN = allBuffs[0];
            if (featureN.RequiredLevel > Global.Player.Level)
            {
                button.gameObject.SetActive(false);
                return;
            }
            button.gameObject.SetActive(true);
            var featureData = GameData.Instance.Features.Find(f => f.Id == (int)featureType);
            var baseData = Global.GetBaseFeature(featureType);
            // Holds the Value of the most recently made item, or 0 when nothing has been made yet.
            var newItem = 0;
            if (baseData.MadeItems.Count > 0)
            {
                newItem = baseData.MadeItems[baseData.MadeItems.Count - 1].Value;
            }
            // Entries unlocked at the current level. This list is never empty here, because
            // element 0 already passed the level check above.
            var buffs = allBuffs.FindAll(b => b.RequiredLevel <= Global.Player.Level);
            // The button is highlighted when fewer items are made than entries are unlocked. It is
            // also highlighted when the last made value is below the last unlocked entry's
            // MaxCount and that entry's RequiredLevel plus the value is within the player's level.
            // Example: 3 unlocked, 3 made, last value 2, MaxCount 5, RequiredLevel 100, level 105;
            // 2 < 5 and 102 <= 105, so the name turns blue with "！".
            if (baseData.MadeItems.Count < buffs.Count ||
                (newItem < buffs[buffs.Count - 1].MaxCount && buffs[buffs.Count - 1].RequiredLevel + newItem <= Global.Player.Level))
            {
                button.GetChildComponent<Text>("Text").text = Helper.GetColoredText(featureData.Name + "！", Colors.Blue);
            }
            else
            {
                button.GetChildComponent<Text>("Text").text = featureData.Name;
            }
        }

        /// <summary>
        /// Builds the log text from Global.Player.LogEvents, walking from the last entry to the
        /// first.
        /// </summary>
        private void BuildLog()
        {
            this.logText = this.GetChildComponent<Text>("TextDorraTecLog");
            var log = new StringBuilder();
            for (int i = Global.Player.LogEvents.Count - 1; i >= 0; i--)
            {
                var item = Global.Player.LogEvents[i];
                // Each event is indexed: Helper.GetAgeInYears converts item[0] to years, and
                // item[1] selects which kind of line is written.
                var year = Helper.GetAgeInYears(item[0]);
                // A second value of 0 produces the start-of-journey line instead of a breakthrough
                // line.
                if (item[1] == 0)
                {
                    log.AppendLine(string.Format("第<color={2}>{0}</color>年,<color={2}>{1}</color>开始修真之旅", year, Global.Player.Name, Colors.Green));
                    continue;
                }
                // The level row matched is item[1] * 10 + 1; for example, 3 looks up Level 31.
                // That row's LocationId then picks the area shown before the level name.
                var levelData = GameData.Instance.Levels.Find(l => l.Level == item[1] * 10 + 1);
                var area = GameData.Instance.Locations.Find(l => l.Id == levelData.LocationId);
                var level = string.Format("{0}·{1}", Helper.GetColoredText(area.Name, area.ColorId), Helper.GetColoredText(levelData.Name, levelData.NameColorId));
                log.AppendLine(string.Format("第<color={3}>{0}</color>年,<color={3}>{1}</color>历经千辛万苦，突破至<color={3}>{2}</color>境界", year, Global.Player.Name, level, Colors.Green));
            }
            this.logText.text = log.ToString();
        }

        /// <summary>
        /// Named handler for the MiJing button; it opens MiJingUI without any checks.
        /// </summary>
        private void MiJingClick()
        {
            UIManagerAdaptor.ShowUI<MiJingUI>();
        }
    }
}
