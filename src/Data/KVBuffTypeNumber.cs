/*
 * Concrete pair of a BuffType key and a Number value; the parameterless form uses BuffType.Exp and
 * a null value.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class KVBuffTypeNumber : KeyValue<BuffType, Number>
    {
        public KVBuffTypeNumber() : this(BuffType.Exp, null)
        {

        }
        public KVBuffTypeNumber(BuffType key, Number value) : base(key, value)
        {

        }
    }
}
