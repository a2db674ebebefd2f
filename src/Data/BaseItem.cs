/*
 * Abstract base for items: a saved Id plus display Name and Description, with Restore left to
 * subclasses.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public abstract class BaseItem : IRestorable
    {
        [Savable]
        public int Id;

        public string Name;
        public string Description;

        public abstract void Restore();
    }
}
