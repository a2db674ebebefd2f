/*
 * Resource kinds numbered from Exp = 1 through DunWuDian = 6.
 */
namespace DorraTec.Data
{
    public enum ResourceType
    {
        Exp = 1,

        /// <summary>
        /// 道心
        /// </summary>
        DaoXin,

        XianYuan,

        DaoHang,

        ShiDaoJiFen,

        DunWuDian
    }
}
