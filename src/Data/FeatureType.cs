/*
 * Feature kinds numbered consecutively from LianDan = 1 up to ZhuanSheng = 16.
 */
namespace DorraTec.Data
{
    public enum FeatureType
    {
        LianDan = 1,
        LianQi,
        ZiZhi,
        Body,
        Soul,
        GongFa,
        BenMing,
        ZhenFa,
        FuZhou,
        KuiLei,
        ChongWu,
        LiLian,
        ZongMen,
        DaoTu,
        DaoLv,
        ZhuanSheng,
        /// <summary>
        /// The explicit value 19 leaves 17 and 18 without names.
        /// </summary>
        LunHui = 19,
    }
}
