/*
 * Concrete int-to-int pair whose parameterless constructor yields key 0 and value 0.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class KVIntInt : KeyValue<int, int>
    {
        public KVIntInt() : this(0, 0)
        {

        }
        public KVIntInt(int key, int value) : base(key, value)
        {

        }
    }
}
