/*
 * Shows a ranking list picked by six toggles and marks the player's own place in it. Each toggle
 * handler that is turned on sends a ranking request whose Id is a type number from 1 to 6. It also
 * stores that number and sets three flags that pick which extra columns the rows show. The
 * "Ranking" message handler keeps the reply and raises NeedUpdate. UpdateCore then rebuilds one
 * RankingItemUI row per record and writes the player's rank text. StartCore registers the listener
 * before it sends the first request, and DestroyCore removes the listener.
 */
using UnityEngine;
using UnityEngine.UI;
using DorraTec.Data;
using DorraTec.Client.Network;

namespace DorraTec.Client.UI
{
    public class RankingUI : BaseUI
    {
        private ScrollRect scrollView;
        /// <summary>
        /// Latest reply from the server; each reply replaces the previous one and stays set, so it
        /// is redrawn only when NeedUpdate is raised again.
        /// </summary>
        private RankingResponseModel response;
        private Text myRankText;
        private Toggle sameAreaButton;
        private Toggle sameLevelButton;
        private Toggle daoHangButton;
        private Toggle shiDaoButton;
        private Toggle zhongZuButton;
        private Toggle jinDiButton;
        /// <summary>
        /// Type number of the last request sent; every row receives it, so it must match the flags
        /// set in the same handler.
        /// </summary>
        private int rankType;

        /// <summary>
        /// Column flags that every click handler overwrites, all three at once, before the reply
        /// arrives.
        /// </summary>
        private bool showXianYuan = false;
        private bool showDaoHang = false;
        private bool showJinDiLevel = false;

        protected override bool IsReturnable { get { return true; } }

        protected override void StartCore()
        {
            scrollView = GetChildComponent<ScrollRect>("PanelContent/ScrollViewVertical");
            myRankText = GetChildComponent<Text>("MyRanking/TextRanking");
            sameLevelButton = GetChildComponent<Toggle>("ButtonRankingSameLevel");
            sameAreaButton = GetChildComponent<Toggle>("ButtonRankingSameArea");
            daoHangButton = GetChildComponent<Toggle>("ButtonRankingDaoHang");
            shiDaoButton = GetChildComponent<Toggle>("ButtonRankingShiDao");
            zhongZuButton = GetChildComponent<Toggle>("ButtonRankingZhongZu");
            jinDiButton = GetChildComponent<Toggle>("ButtonRankingJinDi");

            // The ZhongZu toggle is shown only when the player's ZhongZu Id is non-zero, and the
            // JinDi toggle only when the total JinDi challenge level is above zero.
            zhongZuButton.gameObject.SetActive(Global.Player.ZhongZu.Id != 0);
            jinDiButton.gameObject.SetActive(Global.Player.JinDi.GetTotalTiaoZhanLevel() > 0);

            sameLevelButton.onValueChanged.AddListener(SameLevelClick);
            sameAreaButton.onValueChanged.AddListener(SameAreaClick);
            daoHangButton.onValueChanged.AddListener(DaoHangClick);
            shiDaoButton.onValueChanged.AddListener(ShiDaoClick);
            zhongZuButton.onValueChanged.AddListener(ZhongZuClick);
            jinDiButton.onValueChanged.AddListener(JinDiClick);

            var content = scrollView.GetChildComponent<Transform>("Content");
            // Clears the rows placed in the prefab so nothing stale shows before the first reply.
            UIManager.RemoveChildren(content);

            // Registered before the first request is sent so that reply has a handler.
            MessageCenter.AddMsgListener("Ranking", RankingResponse);
            
            // Calls the handler directly, so the type 2 list is requested at start without
            // changing any toggle's isOn state.
            SameAreaClick(true);
        }

        protected override void UpdateCore()
        {
            // Both are checked because response stays non-null after the first reply; NeedUpdate
            // alone decides whether a new reply is drawn.
            if (NeedUpdate && response != null)
            {
                UIManager.HideLoadingUI();

                var content = scrollView.GetChildComponent<Transform>("Content");

                UIManager.RemoveChildren(content);

                // Ranks are numbered from 1 by position. At the player's own record the counter is
                // pushed forward by response.Spacing, and the records after it stay shifted. For
                // example, with records A, B, Me, C and Spacing 10, the ranks are A=1, B=2, Me=13,
                // C=14.
                int index = 1;
                var flag = false;

                foreach (var item in response.RankingRecords)
                {
                    item.Id = index;

                    // The player's record is found by exact name match, so the rank text is set
                    // for each record whose name matches.
                    if (item.Name == Global.Player.Name)
                    {
                        index += response.Spacing;

                        item.Id = index;

                        myRankText.text = "我的排名 " + item.Id.ToString();

                        flag = true;
                    }

                    // The lambda captures the loop variable item, which is a fresh variable per
                    // iteration in C# 5 and later foreach.
                    CreateChildUIFromPrefab<RankingItemUI>(content, ui =>
                    {
                        ui.Set("record", item);
                        ui.Set("rankType", rankType);
                        ui.Set("showXianYuan", showXianYuan);
                        ui.Set("showDaoHang", showDaoHang);
                        ui.Set("showJinDiLevel", showJinDiLevel);
                    });

                    index++;
                }

                // When no record carries the player's name, the text reads "未上榜" instead of a
                // number.
                if (!flag)
                {
                    myRankText.text = "我的排名 未上榜";
                }

                NeedUpdate = false;
            }
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("Ranking", RankingResponse);
        }

        /// <summary>
        /// The reply is cast straight to RankingResponseModel, so any other payload on "Ranking"
        /// throws InvalidCastException.
        /// </summary>
        private void RankingResponse(object obj)
        {
            NeedUpdate = true;
            response = (RankingResponseModel)obj;
        }

        /// <summary>
        /// Unity fires onValueChanged for both on and off, so each handler acts only when its
        /// toggle turns on.
        /// </summary>
        private void SameAreaClick(bool isOn)
        {
            if (isOn)
            {
                UIManager.ShowLoadingUI();

                var requestModel = new CommonRequestModel(RequestType.Ranking);
                // The chained assignment gives the request Id and rankType the same type number.
                requestModel.Id = rankType = 2;
                NetworkManager.Send(requestModel);

                showXianYuan = true;
                showDaoHang = false;
                showJinDiLevel = false;
            }
        }

        private void SameLevelClick(bool isOn)
        {
            if (isOn)
            {
                UIManager.ShowLoadingUI();

                var requestModel = new CommonRequestModel(RequestType.Ranking);
                requestModel.Id = rankType = 1;
                NetworkManager.Send(requestModel);

                showXianYuan = false;
                showDaoHang = false;
                showJinDiLevel = false;
            }
        }

        private void DaoHangClick(bool isOn)
        {
            if (isOn)
            {
                UIManager.ShowLoadingUI();

                var requestModel = new CommonRequestModel(RequestType.Ranking);
                requestModel.Id = rankType = 3;
                NetworkManager.Send(requestModel);

                showXianYuan = false;
                showDaoHang = true;
                showJinDiLevel = false;
            }
        }

        private void ShiDaoClick(bool isOn)
        {
            if (isOn)
            {
                UIManager.ShowLoadingUI();

                var requestModel = new CommonRequestModel(RequestType.Ranking);
                requestModel.Id = rankType = 4;
                NetworkManager.Send(requestModel);

                showXianYuan = false;
                showDaoHang = false;
                showJinDiLevel = false;
            }
        }

        /// <summary>
        /// This handler turns on the DaoHang column, as DaoHangClick does.
        /// </summary>
        private void ZhongZuClick(bool isOn)
        {
            if (isOn)
            {
                UIManager.ShowLoadingUI();

                var requestModel = new CommonRequestModel(RequestType.Ranking);
                requestModel.Id = rankType = 5;
                NetworkManager.Send(requestModel);

                showXianYuan = false;
                showDaoHang = true;
                showJinDiLevel = false;
            }
        }

        private void JinDiClick(bool isOn)
        {
            if (isOn)
            {
                UIManager.ShowLoadingUI();

                var requestModel = new CommonRequestModel(RequestType.Ranking);
                requestModel.Id = rankType = 6;
                NetworkManager.Send(requestModel);

                showXianYuan = false;
                showDaoHang = false;
                showJinDiLevel = true;
            }
        }
    }
}
