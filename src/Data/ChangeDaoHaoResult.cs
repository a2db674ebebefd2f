/*
 * Outcomes of a ChangeDaoHao request, from None = 0 through SensitiveName = 4.
 */
namespace DorraTec.Data
{
    public enum ChangeDaoHaoResult
    {
        None = 0,
        Failed,
        Successded,
        PlayerNameExists,
        SensitiveName
    }
}
