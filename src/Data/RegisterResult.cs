/*
 * Registration outcomes; note that Succeeded is 1 and Failed is 3, not 2.
 */
namespace DorraTec.Data
{
    public enum RegisterResult
    {
        None = 0,
        Succeeded,
        UserExists,
        Failed,
        PlayerNameExists,
        SensitiveName
    }
}
