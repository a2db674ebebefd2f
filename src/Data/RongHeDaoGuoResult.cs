/*
 * RongHeDaoGuo outcomes from None = 0 through TimesFull = 7, with Successded equal to 2.
 */
namespace DorraTec.Data
{
    public enum RongHeDaoGuoResult
    {
        None = 0,
        Failed,
        Successded,
        DuplicateDaoGuo,
        CannotRongHeDaoGuo,
        Full,
        LocationFull,
        TimesFull
    }
}
