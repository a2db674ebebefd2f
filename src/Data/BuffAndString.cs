/*
 * Pairs a list of KVBuffTypeNumber values with a buff string, both starting empty rather than
 * null.
 */
using System.Collections.Generic;

namespace DorraTec.Data
{
    public class BuffAndString
    {
        public List<KVBuffTypeNumber> BuffValues;
        public string BuffString = string.Empty;

        public BuffAndString()
        {
            BuffValues = new List<KVBuffTypeNumber>();
        }
    }
}
