/*
 * Hit kinds with no explicit values, so Dodge is 0 and therefore the default.
 */
namespace DorraTec.Data
{
    public enum DamageType
    {
        Dodge,
        Normal,
        Crit
    }
}
