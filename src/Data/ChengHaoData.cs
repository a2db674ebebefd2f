/*
 * Base record extended with a color id and a double Buff.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class ChengHaoData : BaseData
    {
        public int ColorId;
        public double Buff;
    }
}
