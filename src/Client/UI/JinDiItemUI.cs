/*
 * Shows one forbidden-ground entry for the current player: its name, description, a
 * cleared/explored layer count, the current layer bonus, a preview of the next layer and its boss,
 * and a challenge button. StartCore reads the ground data and reputation threshold passed in
 * through Get, then finds the player's saved progress for this ground or builds a fresh one from
 * reputation. The message callbacks only rebuild the cached strings and set NeedUpdate. UpdateCore
 * then copies those strings onto the Text components and hides the challenge button once every
 * layer is cleared.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DorraTec.Client.Managers;
using DorraTec.Data;

namespace DorraTec.Client.UI
{
    public class JinDiItemUI : BaseUI
    {
        private Text nameText;
        private Text countText;
        private Text description;
        private Text sunShiText;
        private Text huoDeText;
        private Button tiaoZhanButton;
        private Button sweepButton;
        private Transform hideItem;

        private JinDiData jinDiData;
        private Player player;
        private string count;
        private string sunShiContent;
        private string huoDeContent;

        /// <summary>
        /// Reputation this ground requires before any layer counts; it is subtracted from the
        /// player's reputation, and divided by 30 it is the layer offset used for the boss level.
        /// </summary>
        private long needMinShengWang;

        private JinDiItem jinDiItem;

        protected override void StartCore()
        {
            nameText = GetChildComponent<Text>("TextName");
            countText = GetChildComponent<Text>("TextCount");
            description = GetChildComponent<Text>("TextDescription");
            sunShiText = GetChildComponent<Text>("TextSunShi");
            huoDeText = GetChildComponent<Text>("TextHuoDe");
            tiaoZhanButton = GetChildComponent<Button>("ButtonBoss");
            sweepButton = GetChildComponent<Button>("ButtonSweep");
            hideItem = GetChildComponent<Transform>("HideItem");

            tiaoZhanButton.onClick.AddListener(TiaoZhanButtonClick);

            player = Global.Player;
            jinDiData = Get<JinDiData>("jinDiData");
            needMinShengWang = Get<long>("needMinShengWang");
            nameText.text = jinDiData.Name;
            // Reputation left over above the threshold; every full 30 of it opens one layer.
            long shengWang = player.ShengWang.GetShengWang(jinDiData.ZhongZu, player.ZhongZu.Id) - needMinShengWang;
            jinDiItem = player.JinDi.Items.Find(j => j.Id == jinDiData.Id);
            if (jinDiItem == null)
            {
                jinDiItem = new JinDiItem();
                jinDiItem.Id = jinDiData.Id;
                jinDiItem.ZhongZuId = jinDiData.ZhongZu;
                jinDiItem.AvailableTiaoZhanLevel = 0;
                // The cast binds to shengWang before the division, so this is integer division: 95
                // surplus reputation gives 95 / 30 = 3 explored layers, which the next line caps
                // at LayersCount.
                int exploredLevel = (int)shengWang / 30;
                jinDiItem.ExploredLevel = exploredLevel >= jinDiData.LayersCount ? jinDiData.LayersCount : exploredLevel;
                jinDiItem.Restore();
            }
            // Integer division groups levels into bands of 100, and the button shows only if the
            // next challenge's band fits the player's. Example: 5 cleared layers and a 600
            // threshold (600 / 30 = 20) give (5 + 20 + 300) / 100 = 3; at player level 301 that is
            // (301 - 1) / 100 = 3, so it shows, and at level 300 it is 2, so it hides.
            tiaoZhanButton.gameObject.SetActive((jinDiItem.AvailableTiaoZhanLevel + (int)needMinShengWang / 30 + 300) / 100 <= (player.Level - 1) / 100);
            sunShiContent = GetCurrentLevelInfo(jinDiItem.AvailableTiaoZhanLevel);
            huoDeContent = GetNextLevelInfo(jinDiItem.AvailableTiaoZhanLevel, (int)needMinShengWang / 30);
            count = string.Format("{0}/{1}", jinDiItem.AvailableTiaoZhanLevel, jinDiItem.ExploredLevel);
            countText.text = count;
            description.text = jinDiData.Description;
            sunShiText.text = sunShiContent;
            huoDeText.text = huoDeContent;
            // The hidden overlay stays up while the surplus is under 30, that is, while not one
            // layer is open.
            if(shengWang < 30)
            {
                hideItem.gameObject.SetActive(true);
            }
            else
            {
                hideItem.gameObject.SetActive(false);
            }
            // Both listeners are removed again in DestroyCore.
            MessageCenter.AddMsgListener("TiaoZhanJinDi", TiaoZhanJinDiCallBack);
            MessageCenter.AddMsgListener("ShengWangChanged", ShengWangChanged);
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("TiaoZhanJinDi", TiaoZhanJinDiCallBack);
            MessageCenter.RemoveMsgListener("ShengWangChanged", ShengWangChanged);
        }

        protected override void UpdateCore()
        {
            countText.text = count;
            sunShiText.text = sunShiContent;
            huoDeText.text = huoDeContent;
            // This only ever hides the button; showing it again is left to StartCore's level
            // check.
            if (jinDiItem.AvailableTiaoZhanLevel >= jinDiData.LayersCount)
            {
                tiaoZhanButton.gameObject.SetActive(false);
            }
            NeedUpdate = false;
        }

        private void ShengWangChanged(object obj)
        {
            int zhongZuId = (int)obj;
            // Only the count string is rebuilt here, from the stored item; the layer texts keep
            // their values.
            count = string.Format("{0}/{1}", jinDiItem.AvailableTiaoZhanLevel, jinDiItem.ExploredLevel);
            NeedUpdate = true;
        }

        void TiaoZhanButtonClick()
        {
            // A challenge request goes out only while some explored layer is still uncleared.
            // Otherwise a popup message says every layer of this ground has been challenged.
            if (jinDiItem.AvailableTiaoZhanLevel < jinDiItem.ExploredLevel)
            {
                CharactorManager.TiaoZhanJinDi(jinDiData.Id);
            }
            else
            {
                MessageManager.AddMessage(jinDiData.Name + "已全部挑战", "");
            }
        }

        private void TiaoZhanJinDiCallBack(object obj)
        {
            long shengWang = player.ShengWang.GetShengWang(jinDiData.ZhongZu, player.ZhongZu.Id) - needMinShengWang;
            // The item is looked up again because the challenge reply may have updated the
            // player's list, and the texts below are built from its TiaoZhanLevel.
            jinDiItem = player.JinDi.Items.Find(i => i.Id == jinDiData.Id);
            count = string.Format("{0}/{1}", jinDiItem.AvailableTiaoZhanLevel, jinDiItem.ExploredLevel);
            sunShiContent = GetCurrentLevelInfo(jinDiItem.TiaoZhanLevel);
            huoDeContent = GetNextLevelInfo(jinDiItem.TiaoZhanLevel, (int)needMinShengWang / 30);
            NeedUpdate = true;
        }

        private string GetCurrentLevelInfo(int level)
        {
            // The bonuses scale linearly with the level: level 5 gives 0.05 and 0.5 percent.
            return string.Format("当前禁地：悟道扫荡耗时-{0}%，道果几率+{1}%", (level* 0.01), level * 0.1);
        }

        /// <summary>
        /// Returns one of three texts, checked in order: all layers cleared, the next boss is above
        /// the player's level band (the same test as the button in StartCore), or the next layer's
        /// bonuses and boss.
        /// </summary>
        private string GetNextLevelInfo(int level, int startedLevel)
        {
            string info= string.Empty;
            if(level >= jinDiData.LayersCount)
            {
                info = "当前禁地已经挑战完成";
            }
            else if((level + startedLevel + 300) / 100 > (player.Level - 1) / 100)
            {
                info = "当前位面的禁地已经挑战完成，请道友飞升后再次尝试";
            }
            else
            {
                // The boss level is the next layer plus 300 plus the ground's starting offset. It
                // must exist in GameData.Levels, because levelData is used without a null check.
                LevelData levelData = GameData.Instance.Levels.Find(l => l.Level == level + 1 + 300 + startedLevel);
                // Every 35 boss levels is one step, and the step number plus one is cubed: level
                // 4, offset 20 gives 325 / 35 = 9, then (9 + 1)^3 = 1000 years.
                long baozhuCount = (long)Math.Pow((level + 1 + 300 + startedLevel) / 35 + 1, 3);
                info = string.Format("下一禁地：悟道扫荡耗时-{0}%，道果几率+{1}%\r\n下一Boss：道行{2}年，等级{3}{4}", (level + 1) * 0.01, (level + 1) * 0.1, baozhuCount, levelData.Name, levelData.SubLevel);
            }
            return info;
        }
    }
}
