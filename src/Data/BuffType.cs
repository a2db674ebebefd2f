/*
 * Buff kinds numbered from Exp = 1, followed by DaoXin and XianYuan.
 */
namespace DorraTec.Data
{
    public enum BuffType
    {
        /// <summary>
        /// 属性加成
        /// </summary>
        Exp=1,

        DaoXin,

        XianYuan
    }
}
