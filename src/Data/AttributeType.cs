/*
 * Combat attribute kinds starting at Attack = 1, with All following as 7.
 */
namespace DorraTec.Data
{
    public enum AttributeType
    {
        Attack = 1,
        Defense,
        HP,
        Crit,
        Dodge,
        Speed,
        All
    }
}
