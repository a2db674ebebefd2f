/*
 * Builds one request object per player action and hands it to NetworkManager.Send, keeping no
 * state of its own and reading no reply. Most calls use CommonRequestModel tagged with a
 * RequestType and carry up to two integers in its Id and Count slots. What those slots mean
 * changes from request to request: a count, a level, a location or a type. Challenges by player
 * name, gift claims by string id and DingZhiChengHao use their own request models because they
 * carry strings. Each method stands alone, and nothing here enforces an order between a status
 * request and the action it relates to.
 */
using DorraTec.Client.Network;
using DorraTec.Data;

namespace DorraTec.Client.Managers
{
    public static class CharactorManager
    {
        /// <summary>
        /// Sets neither Id nor Count, so the request carries only the UpgradePlayer type.
        /// </summary>
        public static void Upgrade()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.UpgradePlayer);
            NetworkManager.Send(data);
        }

        /// <summary>
        /// The method name and the request type differ: RequestAd sends RequestType.ViewAd, so
        /// search for ViewAd when tracing it.
        /// </summary>
        public static void RequestAd()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.ViewAd);
            NetworkManager.Send(data);
        }

        public static void GetXianYuan()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.GetXianYuan);
            NetworkManager.Send(data);
        }

        /// <summary>
        /// The multiplier count goes into Id, not Count; for example MultiplyExp(3) sends a
        /// MultiplyExp request with Id = 3.
        /// </summary>
        public static void MultiplyExp(int count)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.MultiplyExp);
            data.Id = count;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// As with MultiplyExp, the amount rides in Id, so AddExp(50) sends Id = 50 and leaves
        /// Count unset.
        /// </summary>
        public static void AddExp(int count)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.AddExp);
            data.Id = count;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// The level goes in Id and the power in Count, so AddLevel(5, 200) sends Id = 5 and Count
        /// = 200; swapping the arguments changes the request.
        /// </summary>
        public static void AddLevel(int level, int power)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.AddLevel);
            data.Id = level;
            data.Count = power;
            NetworkManager.Send(data);
        }

        public static void AutoPractice(int count)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.AutoPractice);
            data.Id = count;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// The method name and the request type differ: this sends RequestType.UpdateWuDao, while
        /// WuDao below sends RequestType.WuDao with an id.
        /// </summary>
        public static void RequestDaoXinStatus()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.UpdateWuDao);
            NetworkManager.Send(data);
        }

        public static void WuDao(int id)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.WuDao);
            data.Id = id;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// Sends the chosen id in Id; RequestExploreStatus below sends the separate FudiStatus
        /// type.
        /// </summary>
        public static void ExploreFuDi(int id)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.ExploreFuDi);
            data.Id = id;
            NetworkManager.Send(data);
        }

        public static void RequestExploreStatus()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.FudiStatus);
            NetworkManager.Send(data);
        }

        public static void BiShi()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.BiShi);
            NetworkManager.Send(data);
        }

        public static void TiaoZhanZuZhang()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.TiaoZhanZuZhang);
            NetworkManager.Send(data);
        }

        /// <summary>
        /// Uses TiaoZhanRequestModel because the target is named by a string rather than by an
        /// integer Id.
        /// </summary>
        public static void ShiDaoTiaoZhan(string playerName)
        {
            TiaoZhanRequestModel data = new TiaoZhanRequestModel(playerName);
            NetworkManager.Send(data);
        }

        /// <summary>
        /// The id goes in Id and the count in Count, so SweepFudi(2, 10) sends Id = 2 and Count =
        /// 10; CheckFudiSweepStatus sends SweepFudiStatus.
        /// </summary>
        public static void SweepFudi(int id, int count)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.SweepFudi);
            data.Id = id;
            data.Count = count;
            NetworkManager.Send(data);
        }

        public static void CheckFudiSweepStatus()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.SweepFudiStatus);
            NetworkManager.Send(data);
        }

        /// <summary>
        /// Sends RequestType.RetreiveGift with no id, whereas GetGift below claims a single gift by
        /// its string id.
        /// </summary>
        public static void RetreiveGifts()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.RetreiveGift);
            NetworkManager.Send(data);
        }

        /// <summary>
        /// Gift ids are strings, so this uses GetGiftRequestModel and sets its Id after
        /// construction instead of passing it to the constructor.
        /// </summary>
        public static void GetGift(string id)
        {
            GetGiftRequestModel data = new GetGiftRequestModel();
            data.Id = id;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// PoJie and PoJieStatus differ only in their RequestType, and neither carries any Id or
        /// Count.
        /// </summary>
        public static void PoJie()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.PoJie);
            NetworkManager.Send(data);
        }

        public static void PoJieStatus()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.PoJieStatus);
            NetworkManager.Send(data);
        }

        public static void DaoZhongStatus()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.DaoZhongStatus);
            NetworkManager.Send(data);
        }

        public static void GetDaoZhong()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.GetDaoZhong);
            NetworkManager.Send(data);
        }

        public static void GetMiJingStatus()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.GetMiJingStatus);
            NetworkManager.Send(data);
        }

        /// <summary>
        /// The id goes in Id and the location in Count; for example ActiveChengHao(4, 1) sends Id =
        /// 4 and Count = 1.
        /// </summary>
        public static void ActiveChengHao(int id, int location)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.ActiveChengHao);
            data.Id = id;
            data.Count = location;
            NetworkManager.Send(data);
        }

        public static void LocationPopulations(int id)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.LocationPopulations);
            data.Id = id;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// Uses the same Id/Count layout as SweepFudi: the id goes in Id and the count goes in
        /// Count.
        /// </summary>
        public static void DaoHangWuDao(int id, int count)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.DaoHangWuDao);
            data.Id = id;
            data.Count = count;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// The method name and the request type differ: this sends UpdateRongHeTianDao, while
        /// RongHeTianDao below sends an id.
        /// </summary>
        public static void RequestRongHeTianDaoStatus()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.UpdateRongHeTianDao);
            NetworkManager.Send(data);
        }

        public static void CheckDaoHangWuDaoStatus()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.DaoHangWuDaoStatus);
            NetworkManager.Send(data);
        }

        /// <summary>
        /// The chosen lunHuiId is sent in Id.
        /// </summary>
        public static void LunHui(int lunHuiId)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.LunHui);
            data.Id = lunHuiId;
            NetworkManager.Send(data);
        }

        public static void CheckLocationZhongZuStatus()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.LocationZhongZuStatus);
            NetworkManager.Send(data);
        }

        public static void ChangeZhongZu(int zhongZuId)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.ChangeZhongZu);
            data.Id = zhongZuId;
            NetworkManager.Send(data);
        }

        public static void RequestDaoGuoStatus()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.DaoGuoStatus);
            NetworkManager.Send(data);
        }

        public static void RongHeTianDao(int id)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.RongHeTianDao);
            data.Id = id;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// JiHuoDaoGuo, SellDaoGuo and UpgradeDaoGuo all put the type in Id and differ only in
        /// their RequestType.
        /// </summary>
        public static void JiHuoDaoGuo(int type)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.JiHuoDaoGuo);
            data.Id = type;
            NetworkManager.Send(data);
        }

        public static void SellDaoGuo(int type)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.SellDaoGuo);
            data.Id = type;
            NetworkManager.Send(data);
        }

        public static void UpgradeDaoGuo(int type)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.UpgradeDaoGuo);
            data.Id = type;
            NetworkManager.Send(data);
        }

        public static void ShouHuJinDi(int zhongZuId)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.ShouHuJinDi);
            data.Id = zhongZuId;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// Sends RequestType.GetShouHuJinDiStatus, whose name does not match this method's.
        /// </summary>
        public static void CheckShouHuJinDiStatus()
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.GetShouHuJinDiStatus);
            NetworkManager.Send(data);
        }

        public static void TiaoZhanJinDi(int id)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.TiaoZhanJinDi);
            data.Id = id;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// Uses DingZhiChengHaoRequestModel because the value sent is a string; the integer
        /// activation is done by JiHuoDingZhiChengHao.
        /// </summary>
        public static void DingZhiChengHao(string chengHao)
        {
            DingZhiChengHaoRequestModel data = new DingZhiChengHaoRequestModel(chengHao);
            NetworkManager.Send(data);
        }

        /// <summary>
        /// Sends RequestType.ActiveDingZhiChengHao with the value in Id.
        /// </summary>
        public static void JiHuoDingZhiChengHao(int value)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.ActiveDingZhiChengHao);
            data.Id = value;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// ActiveTianFu and UpgradeTianFu both send the id in Id and differ only in their
        /// RequestType.
        /// </summary>
        public static void ActiveTianFu(int id)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.ActiveTianFu);
            data.Id = id;
            NetworkManager.Send(data);
        }

        public static void UpgradeTianFu(int id)
        {
            CommonRequestModel data = new CommonRequestModel(RequestType.UpgradeTianFu);
            data.Id = id;
            NetworkManager.Send(data);
        }
    }
}
