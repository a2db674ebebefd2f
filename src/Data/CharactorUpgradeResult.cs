/*
 * Upgrade outcomes; the explicit DidNotPoJie = 6 equals the value it would get anyway after
 * CanNotPoJie = 5.
 */
namespace DorraTec.Data
{
    public enum CharactorUpgradeResult
    {
        None = 0,
        Succeeded,
        Failed,
        HasPoJie,
        HasNotPoJie,
        CanNotPoJie,
        DidNotPoJie = 6
    }
}
