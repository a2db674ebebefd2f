/*
 * DaoGuo upgrade outcomes, from None = 0 through ExpNotEnough = 5.
 */
namespace DorraTec.Data
{
    public enum DaoGuoUpgradeResult
    {
        None = 0,
        Failed,
        Successded,
        FullLevel,
        DunWuDianNotEnough,
        ExpNotEnough
    }
}
