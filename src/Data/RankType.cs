/*
 * Ranking kinds with no explicit values, so Total is 0 and the default.
 */
namespace DorraTec.Data
{
    public enum RankType
    {
        Total,
        SameLevel,
        SameArea,
        DaoHang,
        ShiDao,
        ZhongZu,
        JinDi
    }
}
