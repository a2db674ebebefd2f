/*
 * An internal contract, visible only inside its own assembly, for types that expose Restore().
 */
namespace DorraTec.Data
{
    internal interface IRestorable
    {
        void Restore();
    }
}
