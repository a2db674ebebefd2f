/*
 * Lists the numeric message ids that response models return from Type. They run without gaps from
 * 1 to 73 and are numbered apart from RequestType, so the same feature can have different ids in
 * each list.
 */
namespace DorraTec.Data
{
    public class ResponseType
    {
        /// <summary>
        /// AuthenticateResponseModel returns Authenticate, which is 1 in both lists.
        /// </summary>
        public const short Authenticate = 1;
        public const short PlayerInfo = 2;
        public const short OfflineReward = 3;
        public const short Exp = 4;
        public const short Register = 5;
        public const short UpgradePlayer = 6;
        public const short PlayerProperties = 7;
        public const short Message = 8;
        public const short AdRequest = 9;
        public const short XianYuan = 10;
        public const short LogEvents = 11;

        /// <summary>
        /// From here feature ids are offset from RequestType; LianDan is 12 here but 9 there.
        /// </summary>
        public const short LianDan = 12;
        public const short LianQi = 13;
        public const short ZiZhi = 14;
        public const short Body = 15;
        public const short Soul = 16;
        public const short GongFa = 17;
        public const short BenMing = 18;
        public const short ZhenFa = 19;
        public const short FuZhou = 20;
        public const short KuiLei = 21;
        public const short ChongWu = 22;
        public const short LiLian = 23;
        public const short ZongMen = 24;
        public const short DaoTu = 25;
        public const short DaoLv = 26;
        public const short ZhuanSheng = 27;
        public const short Ranking = 28;
        public const short MultiplyExp = 29;

        /// <summary>
        /// Status and update messages for one feature need their own ids, such as WuDaoStatus and
        /// WuDaoUpdate.
        /// </summary>
        public const short WuDaoStatus = 30;
        public const short WuDaoUpdate = 31;

        public const short GetXianYuan = 32;
        public const short ExploreFudi = 33;

        public const short SweepFudiStatus = 34;
        public const short SweepFudi = 35;

        /// <summary>
        /// RetreiveGifts is 36, while RequestType.RetreiveGift is 34.
        /// </summary>
        public const short RetreiveGifts = 36;

        public const short PoJie = 37;
        public const short DaoZhongStatus = 38;
        public const short GetDaoZhong = 39;

        public const short MiJingStatus = 40;

        public const short DunWuDian = 41;
        public const short ChengHao = 42;
        public const short ChengHaoChanged = 43;
        public const short LocationPopulations = 44;

        public const short DaoHangStatus = 45;
        public const short DaoHangValue = 46;
        public const short DaoHangItemStatus = 47;

        public const short ResetPassword = 48;
        public const short ChangeDaoHao = 49;
        public const short LunHui = 50;
        /// <summary>
        /// BattleResponseModel returns Battle, whose results ShiDaoRewardsUI shows.
        /// </summary>
        public const short Battle = 51;
        public const short LocationZhongZuStatus = 52;
        public const short ChangeZhongZu = 53;

        public const short ShiDaoStatus = 54;
        /// <summary>
        /// DaoGuoResponseModel returns RongHeDaoGuo.
        /// </summary>
        public const short RongHeDaoGuo = 55;
        public const short JiHuoDaoGuoStatus = 56;
        public const short RongHeTianDaoStatus = 57;
        public const short RongHeTianDaoUpdate = 58;
        public const short BattleLog = 59;
        public const short UpgradeDaoGuo = 60;
        public const short TunShiDaoGuo = 61;
        public const short ShouHuJinDiStatus = 62;
        public const short ShengWang = 63;
        public const short ExploreJinDi = 64;
        public const short SweepJinDiStatus = 65;
        public const short TiaoZhanJinDi = 66;
        public const short YuanLiChanged = 67;
        public const short DingZhiChengHao = 68;
        public const short DingZhiChengHaoStatusChanged = 69;
        public const short ActiveTianFu = 70;
        public const short UpgradeTianFu = 71;
        public const short TianFuDianChanged = 72;
        /// <summary>
        /// Highest id in use; a new response takes the next unused number so existing ids on the
        /// wire keep their meaning.
        /// </summary>
        public const short CostDaoXin = 73;
    }
}
