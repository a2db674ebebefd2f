/*
 * Concrete int-to-string pair; the parameterless constructor gives key 0 and an empty string.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class KVIntString : KeyValue<int, string>
    {
        public KVIntString() : this(0, string.Empty)
        {

        }
        public KVIntString(int key, string value) : base(key, value)
        {

        }
    }
}
