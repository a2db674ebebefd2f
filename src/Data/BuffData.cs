/*
 * Buff-effect record: the base record fields plus a Unit string.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class BuffData : BaseData
    {
        public string Unit;
    }
}
