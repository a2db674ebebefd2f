/*
 * Base record with a required YuanLi amount, a color id and an integer Buff.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class DingZhiChengHaoData : BaseData
    {
        public int RequiredYuanLi;
        public int ColorId;
        public int Buff;
    }
}
