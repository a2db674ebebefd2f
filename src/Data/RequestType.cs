/*
 * Lists the numeric message ids that request models return from Type, so both ends of the
 * connection must use the same numbers; each constant here is distinct.
 */
namespace DorraTec.Data
{
    public class RequestType
    {
        /// <summary>
        /// Request and response ids are separate number spaces: Register is 3 here but 5 in
        /// ResponseType, so a reply cannot be matched to its request by number.
        /// </summary>
        public const short Authenticate = 1;
        public const short UpgradeSkill = 2;
        public const short Register = 3;
        public const short UpgradePlayer = 4;
        public const short Heartbeat = 5;

        /// <summary>
        /// No request uses 6; ids continue at 7.
        /// </summary>
        public const short ViewAd = 7;
        public const short GetXianYuan = 8;

        public const short LianDan = 9;
        public const short LianQi = 10;
        public const short ZiZhi = 11;
        public const short Body = 12;
        public const short Soul = 13;
        public const short GongFa = 14;
        public const short BenMing = 15;
        public const short ZhenFa = 16;
        public const short FuZhou = 17;
        public const short KuiLei = 18;
        public const short ChongWu = 19;
        public const short LiLian = 20;
        public const short ZongMen = 21;
        public const short DaoTu = 22;
        public const short DaoLv = 23;
        public const short ZhuanSheng = 24;
        public const short Ranking = 25;
        public const short MultiplyExp = 26;
        public const short AddExp = 27;
        public const short WuDao = 28;
        public const short UpdateWuDao = 29;
        public const short ExploreFuDi = 30;
        public const short FudiStatus = 31;

        /// <summary>
        /// Several features come as a pair of an action and a separate status query, such as
        /// SweepFudi and SweepFudiStatus, each needing its own id.
        /// </summary>
        public const short SweepFudi = 32;
        public const short SweepFudiStatus = 33;

        public const short RetreiveGift = 34;
        public const short GetGift = 35;

        public const short PoJie = 36;
        public const short PoJieStatus = 37;
        public const short DaoZhongStatus = 38;
        public const short GetDaoZhong = 39;

        public const short StartMiJing = 40;
        public const short StopMiJing = 41;
        public const short GetMiJingStatus = 42;
        public const short GanWu = 43;
        public const short ActiveChengHao = 44;
        public const short LocationPopulations = 45;
        public const short DaoHangWuDao = 46;
        public const short DaoHangWuDaoStatus = 47;
        public const short ResetPassword = 48;
        /// <summary>
        /// ResetPasswordRequestModel and ChangeDaoHaoRequestModel send these two ids, which equal
        /// their ResponseType counterparts, 48 and 49.
        /// </summary>
        public const short ChangeDaoHao = 49;
        public const short LunHui = 50;
        public const short BiShi = 51;
        public const short AddLevel = 52;
        public const short AutoPractice = 53;
        public const short LocationZhongZuStatus = 54;
        public const short ChangeZhongZu = 55;

        public const short DaoGuoStatus = 56;
        public const short RongHeTianDao = 57;
        public const short JiHuoDaoGuo = 58;
        public const short SellDaoGuo = 59;
        public const short UpgradeDaoGuo = 60;
        /// <summary>
        /// TiaoZhanRequestModel sends ShiDaoTiaoZhan, not TiaoZhanZuZhang or TiaoZhanJinDi.
        /// </summary>
        public const short ShiDaoTiaoZhan = 61;
        public const short UpdateRongHeTianDao = 62;
        public const short TiaoZhanZuZhang = 63;
        public const short ShouHuJinDi = 64;

        public const short GetShouHuJinDiStatus = 65;
        public const short TiaoZhanJinDi = 66;
        public const short DingZhiChengHao = 67;
        public const short ActiveDingZhiChengHao = 68;
        public const short ActiveTianFu = 69;
        /// <summary>
        /// Highest id in use; a new request takes a new, unused number.
        /// </summary>
        public const short UpgradeTianFu = 70;
    }
}
