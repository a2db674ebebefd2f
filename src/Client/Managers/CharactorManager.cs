using DorraTec.Client.Network;
using DorraTec.Data;

namespace DorraTec.Client.Managers
{
    /// <summary>
    /// Each method builds one request model and hands it to NetworkManager.Send; none waits for or
    /// checks a reply. Most use CommonRequestModel, whose constructor number is the only thing
    /// telling the requests apart, so two methods must never share one.
    /// </summary>
    public static class CharactorManager
    {
        public static void Upgrade()
        {
            CommonRequestModel data = new CommonRequestModel(4);
            NetworkManager.Send(data);
        }

        public static void RequestAd()
        {
            CommonRequestModel data = new CommonRequestModel(7);
            NetworkManager.Send(data);
        }

        public static void GetXianYuan()
        {
            CommonRequestModel data = new CommonRequestModel(8);
            NetworkManager.Send(data);
        }

        /// <summary>
        /// The multiplier count travels in Id, not Count, the same as AddExp below.
        /// </summary>
        public static void MultiplyExp(int count)
        {
            CommonRequestModel data = new CommonRequestModel(26);
            data.Id = count;
            NetworkManager.Send(data);
        }

        public static void AddExp(int count)
        {
            CommonRequestModel data = new CommonRequestModel(27);
            data.Id = count;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// Two arguments: level goes in Id and power in Count.
        /// </summary>
        public static void AddLevel(int level, int power)
        {
            CommonRequestModel data = new CommonRequestModel(52);
            data.Id = level;
            data.Count = power;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// The practice count is sent in Id; Count stays unset.
        /// </summary>
        public static void AutoPractice(int count)
        {
            CommonRequestModel data = new CommonRequestModel(53);
            data.Id = count;
            NetworkManager.Send(data);
        }

        public static void RequestDaoXinStatus()
        {
            CommonRequestModel data = new CommonRequestModel(29);
            NetworkManager.Send(data);
        }

        public static void WuDao(int id)
        {
            CommonRequestModel data = new CommonRequestModel(28);
            data.Id = id;
            NetworkManager.Send(data);
        }

        public static void ExploreFuDi(int id)
        {
            CommonRequestModel data = new CommonRequestModel(30);
            data.Id = id;
            NetworkManager.Send(data);
        }

        public static void RequestExploreStatus()
        {
            CommonRequestModel data = new CommonRequestModel(31);
            NetworkManager.Send(data);
        }

        public static void BiShi()
        {
            CommonRequestModel data = new CommonRequestModel(51);
            NetworkManager.Send(data);
        }

        public static void TiaoZhanZuZhang()
        {
            CommonRequestModel data = new CommonRequestModel(63);
            NetworkManager.Send(data);
        }

        /// <summary>
        /// Challenges are addressed by player name, so this uses its own model rather than a
        /// numeric Id.
        /// </summary>
        public static void ShiDaoTiaoZhan(string playerName)
        {
            TiaoZhanRequestModel data = new TiaoZhanRequestModel(playerName);
            NetworkManager.Send(data);
        }

        /// <summary>
        /// Map id goes in Id and the sweep count in Count, the same layout as DaoHangWuDao.
        /// </summary>
        public static void SweepFudi(int id, int count)
        {
            CommonRequestModel data = new CommonRequestModel(32);
            data.Id = id;
            data.Count = count;
            NetworkManager.Send(data);
        }

        public static void CheckFudiSweepStatus()
        {
            CommonRequestModel data = new CommonRequestModel(33);
            NetworkManager.Send(data);
        }

        public static void RetreiveGifts()
        {
            CommonRequestModel data = new CommonRequestModel(34);
            NetworkManager.Send(data);
        }

        /// <summary>
        /// The gift id is a string, so this uses GetGiftRequestModel instead of the numeric Id of
        /// CommonRequestModel.
        /// </summary>
        public static void GetGift(string id)
        {
            GetGiftRequestModel data = new GetGiftRequestModel();
            data.Id = id;
            NetworkManager.Send(data);
        }

        public static void PoJie()
        {
            CommonRequestModel data = new CommonRequestModel(36);
            NetworkManager.Send(data);
        }

        public static void PoJieStatus()
        {
            CommonRequestModel data = new CommonRequestModel(37);
            NetworkManager.Send(data);
        }

        public static void DaoZhongStatus()
        {
            CommonRequestModel data = new CommonRequestModel(38);
            NetworkManager.Send(data);
        }

        public static void GetDaoZhong()
        {
            CommonRequestModel data = new CommonRequestModel(39);
            NetworkManager.Send(data);
        }

        public static void GetMiJingStatus()
        {
            CommonRequestModel data = new CommonRequestModel(42);
            NetworkManager.Send(data);
        }

        /// <summary>
        /// The title id goes in Id and the slot location in Count.
        /// </summary>
        public static void ActiveChengHao(int id, int location)
        {
            CommonRequestModel data = new CommonRequestModel(44);
            data.Id = id;
            data.Count = location;
            NetworkManager.Send(data);
        }

        public static void LocationPopulations(int id)
        {
            CommonRequestModel data = new CommonRequestModel(45);
            data.Id = id;
            NetworkManager.Send(data);
        }

        public static void DaoHangWuDao(int id, int count)
        {
            CommonRequestModel data = new CommonRequestModel(46);
            data.Id = id;
            data.Count = count;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// Sends code 62, which sits out of numeric order among its neighbours.
        /// </summary>
        public static void RequestRongHeTianDaoStatus()
        {
            CommonRequestModel data = new CommonRequestModel(62);
            NetworkManager.Send(data);
        }

        public static void CheckDaoHangWuDaoStatus()
        {
            CommonRequestModel data = new CommonRequestModel(47);
            NetworkManager.Send(data);
        }

        public static void LunHui(int lunHuiId)
        {
            CommonRequestModel data = new CommonRequestModel(50);
            data.Id = lunHuiId;
            NetworkManager.Send(data);
        }

        public static void CheckLocationZhongZuStatus()
        {
            CommonRequestModel data = new CommonRequestModel(54);
            NetworkManager.Send(data);
        }

        public static void ChangeZhongZu(int zhongZuId)
        {
            CommonRequestModel data = new CommonRequestModel(55);
            data.Id = zhongZuId;
            NetworkManager.Send(data);
        }

        public static void RequestDaoGuoStatus()
        {
            CommonRequestModel data = new CommonRequestModel(56);
            NetworkManager.Send(data);
        }

        public static void RongHeTianDao(int id)
        {
            CommonRequestModel data = new CommonRequestModel(57);
            data.Id = id;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// The same type value in Id serves activate (58), sell (59) and upgrade (60).
        /// </summary>
        public static void JiHuoDaoGuo(int type)
        {
            CommonRequestModel data = new CommonRequestModel(58);
            data.Id = type;
            NetworkManager.Send(data);
        }

        public static void SellDaoGuo(int type)
        {
            CommonRequestModel data = new CommonRequestModel(59);
            data.Id = type;
            NetworkManager.Send(data);
        }

        public static void UpgradeDaoGuo(int type)
        {
            CommonRequestModel data = new CommonRequestModel(60);
            data.Id = type;
            NetworkManager.Send(data);
        }

        public static void ShouHuJinDi(int zhongZuId)
        {
            CommonRequestModel data = new CommonRequestModel(64);
            data.Id = zhongZuId;
            NetworkManager.Send(data);
        }

        public static void CheckShouHuJinDiStatus()
        {
            CommonRequestModel data = new CommonRequestModel(65);
            NetworkManager.Send(data);
        }

        public static void TiaoZhanJinDi(int id)
        {
            CommonRequestModel data = new CommonRequestModel(66);
            data.Id = id;
            NetworkManager.Send(data);
        }

        /// <summary>
        /// The custom title text is sent as a string model; activating it afterwards is a separate
        /// request, code 68.
        /// </summary>
        public static void DingZhiChengHao(string chengHao)
        {
            DingZhiChengHaoRequestModel data = new DingZhiChengHaoRequestModel(chengHao);
            NetworkManager.Send(data);
        }

        public static void JiHuoDingZhiChengHao(int value)
        {
            CommonRequestModel data = new CommonRequestModel(68);
            data.Id = value;
            NetworkManager.Send(data);
        }

        public static void ActiveTianFu(int id)
        {
            CommonRequestModel data = new CommonRequestModel(69);
            data.Id = id;
            NetworkManager.Send(data);
        }

        public static void UpgradeTianFu(int id)
        {
            CommonRequestModel data = new CommonRequestModel(70);
            data.Id = id;
            NetworkManager.Send(data);
        }
    }
}
