/*
 * Shows the player's JieMian status: the DaoZhong buff and count, the DaDao needed to break the
 * current location, the PoJie control and a list of location populations. StartCore asks
 * CharactorManager for the PoJie status, the DaoZhong status and the populations for the current
 * level's location, and shows a loading UI. Each reply arrives as a message whose handler stores
 * the data and sets NeedUpdate. UpdateCore then redraws the labels and rebuilds the population
 * list. PoJieClick checks level, DaoZhong and DaDao completion before calling
 * CharactorManager.PoJie.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DorraTec.Client.Managers;
using DorraTec.Data;
using System.Linq;
using UnityEngine;

namespace DorraTec.Client.UI
{
    public class JieMianUI : BaseUI
    {
        protected override bool IsReturnable => true;



        private Text daoZhongText;
        private Text daDaoText;
        private Text poJieText;
        private Button pojieButton;
        private Text buffText;
        private Button getDaoZhongButton;
        /// <summary>
        /// Holds the count received with DAOZHONGSTATUS, and stays zero until that reply arrives.
        /// </summary>
        private int currentDaoZhong;
        private Transform contentTransform;

        protected override void StartCore()
        {
            buffText = GetChildComponent<Text>("TextBuffer/TextBuffer");
            getDaoZhongButton = GetChildComponent<Button>("ButtonDaoZhong");
            getDaoZhongButton.onClick.AddListener(GetDaoZhongClick);

            daoZhongText = GetChildComponent<Text>("TextDaoZhong");
            daDaoText = GetChildComponent<Text>(("TextDaDao"));
            pojieButton = GetChildComponent<Button>("PanelDaDao/ButtonPoJie");
            pojieButton.onClick.AddListener(PoJieClick);
            // The PoJie button shows only in the last ten levels of each hundred. Level 95 gives
            // 94 and shows it, level 100 gives 99 and shows it, and level 101 gives 0 and hides
            // it.
            pojieButton.gameObject.SetActive(((Global.Player.Level - 1) % 100) >= 90);
            poJieText = GetChildComponent<Text>("TextPoJie");
            poJieText.gameObject.SetActive(false);

            contentTransform = GetChildComponent<Transform>("ScrollViewVertical/Viewport/Content");

            UIManager.RemoveChildren(contentTransform);

            zhongZuButton = GetChildComponent<Button>("TextBuffer/ButtonZhongZu");
            // The ZhongZu button appears only from level 301.
            zhongZuButton.gameObject.SetActive(Global.Player.Level >= 301);
            zhongZuButton.onClick.AddListener(ZhongZuButtonClick);

            MessageCenter.AddMsgListener("GETDAOZHONG", GetDaoZhong);
            MessageCenter.AddMsgListener("POJIESTATUS", PoJieStatus);
            MessageCenter.AddMsgListener("DAOZHONGSTATUS", DaoZhongStatus);
            MessageCenter.AddMsgListener("LOCATIONPOPULATIONS", LocationPopulations);
            CharactorManager.PoJieStatus();
            CharactorManager.DaoZhongStatus();
            var levelData = GameData.Instance.Levels.Find(l => l.Level == Global.Player.Level);
            CharactorManager.LocationPopulations(levelData.LocationId);

            UIManager.ShowLoadingUI();
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("POJIESTATUS", PoJieStatus);
            MessageCenter.RemoveMsgListener("DAOZHONGSTATUS", DaoZhongStatus);
            MessageCenter.RemoveMsgListener("LOCATIONPOPULATIONS", LocationPopulations);
            MessageCenter.RemoveMsgListener("GETDAOZHONG", GetDaoZhong);
        }

        protected override void UpdateCore()
        {
            buffText.text = new Number(Global.Player.DaoZhong.Buff).ToUnitString(GameData.Instance.Units, Colors.Green,
                "%");
            daoZhongText.text = $"{Global.Player.DaoZhong.Count}/{currentDaoZhong}";


            // 破界按钮
            NeedUpdate = false;
            // PoJie visibility is recomputed only after a PoJie reply sets updatePoJieStatus, so
            // ordinary redraws leave it alone. Once poJie is true, the button stays hidden and the
            // text stays shown.
            if (updatePoJieStatus)
            {
                if (poJie)
                {

                    pojieButton.gameObject.SetActive(false);
                    poJieText.gameObject.SetActive(true);
                }
                else
                {
                    pojieButton.gameObject.SetActive(((Global.Player.Level - 1) % 100) >= 90);
                    poJieText.gameObject.SetActive(false);
                }

                updatePoJieStatus = false;
            }

            // Levels is indexed by level minus one, so level 1 reads element 0.
            var levelData = GameData.Instance.Levels[Global.Player.Level - 1];
            var location = GameData.Instance.Locations.Find(l => l.Id == levelData.LocationId);
            if (location != null)
            {
                // Shows the received DaoZhong count against the location's NeedDaoZhong. DaDao
                // progress is made items against the sub-item count, and counts 0 when the player
                // has no entry for that DaoXin.
                daoZhongText.text = $"{currentDaoZhong}/{location.NeedDaoZhong}";
                var dao = GameData.Instance.DaoXins.Find(d => d.Id == location.NeedDaDao);
                if (dao != null)
                {
                    var dx = Global.Player.DaoXin.DaoXinItems.Find(d => d.Id == dao.Id);
                    var madeCount = 0;
                    if (dx != null)
                        madeCount = dx.MadeItems;
                    daDaoText.text = $"{dao.Name} {madeCount}/{dao.SubItems.Count}";
                }
            }

            // The population list is rebuilt on every redraw.
            UpdateContent();

            NeedUpdate = false;
        }

        private Button zhongZuButton;

        private void ZhongZuButtonClick()
        {
            UIManagerAdaptor.ShowUI<ZhongZuUI>();
        }

        private void GetDaoZhongClick()
        {
            // No request is sent once the player's count equals the received count.
            if (Global.Player.DaoZhong.Count == currentDaoZhong)
            {
                MessageManager.AddMessage("没有更多的道种可以感悟", "");
                return;
            }

            CharactorManager.GetDaoZhong();
        }

        private void GetDaoZhong(object obj)
        {
            NeedUpdate = true;
        }

        private void PoJieClick()
        {
            // Although the button shows from the 91st level of each hundred, the click proceeds
            // only at a multiple of 100. For example, level 200 passes, while level 195 gets a
            // message.
            if (Global.Player.Level % 100 != 0)
            {
                MessageManager.AddMessage("境界还未圆满", "");
                return;
            }

            var levelData = GameData.Instance.Levels[Global.Player.Level - 1];
            var location = GameData.Instance.Locations.Find(l => l.Id == levelData.LocationId);
            // If the location or its DaDao entry is not found, the click ends without a message.
            // Only when both are found and satisfied is PoJie sent.
            if (location != null)
            {
                if (currentDaoZhong < location.NeedDaoZhong)
                {
                    var a = string.Format(location.PojieDescription,
                        Helper.GetColoredText(location.NeedDaoZhong.ToString(), Colors.Green));
                    UIManager.ShowNormalDialog("当前界面道种不足\r\n" + a, DialogButtons.OK);
                    return;
                }

                var dao = GameData.Instance.DaoXins.Find(d => d.Id == location.NeedDaDao);
                if (dao != null)
                {
                    var item = Global.Player.DaoXin.DaoXinItems.Find(d => d.Id == dao.Id);
                    if (item == null || item.MadeItems < dao.SubItems.Count)
                    {
                        MessageManager.AddMessage($"{dao.Name}尚未圆满", "");
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }

            CharactorManager.PoJie();
        }

        private bool updatePoJieStatus = true;
        private bool poJie = false;
        private Dictionary<int, int> populations = new Dictionary<int, int>();

        private void PoJieStatus(object obj)
        {
            // The message carries a location id, and a match with the current level's location
            // sets poJie. An id that does not match leaves poJie as it was.
            var id = (int)obj;
            var levelData = GameData.Instance.Levels[Global.Player.Level - 1];
            var location = GameData.Instance.Locations.Find(l => l.Id == levelData.LocationId);
            if (location != null)
            {
                if (location.Id == id)
                    poJie = true;
            }
            LogManager.DevLog("玩家【" + Global.Player.Name + "】尝试破界", "JieMianUI/PoJieStatus", "破界" + (poJie ? "成功" : "失败"));

            updatePoJieStatus = true;
            NeedUpdate = true;
        }

        private void DaoZhongStatus(object obj)
        {
            // The loading UI opened in StartCore waits on this reply alone.
            UIManager.HideLoadingUI();
            currentDaoZhong = (int)obj;
            NeedUpdate = true;
        }


        private void LocationPopulations(object obj)
        {
            NeedUpdate = true;
            // The dictionary maps location id to population and replaces the previous one
            // entirely.
            populations = (Dictionary<int, int>)obj;
        }

        private void UpdateContent()
        {
            // Old rows are removed first. Then one JieMianItemUI is made per entry, with its id
            // and population stored for that row's StartCore.
            UIManager.RemoveChildren(contentTransform);
            foreach (var item in populations)
            {
                CreateChildUIFromPrefab<JieMianItemUI>(contentTransform, ui =>
                {
                    ui.Set("locationId", item.Key);
                    ui.Set("population", item.Value);
                });
            }
        }
    }
}
