/*
 * Battle result kinds running from None = 0 through TiaoZhanJinDi = 5.
 */
namespace DorraTec.Data
{
    public enum BattleResultType
    {
        None = 0,
        NoCount,
        BiShi,
        TiaoZhanNormal,
        TiaoZhanZuZhang,
        TiaoZhanJinDi
    }
}
