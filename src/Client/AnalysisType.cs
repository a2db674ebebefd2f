/*
 * Analytics event kinds numbered from Register = 1, so zero has no named member.
 */
namespace DorraTec.Client
{
    public enum AnalysisType
    {
        Register = 1,
        Login,
        Upgrade,
        XianYuan,
        WatchAd,
        ResetPassword,
        ChangeDaoHao,
        LunHui,
    }
}
