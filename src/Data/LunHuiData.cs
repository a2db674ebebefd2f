/*
 * Base record with a required level, a color id and a double Buff.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class LunHuiData : BaseData
    {
        public int RequiredLevel;
        public int ColorId;
        public double Buff;
    }
}
