/*
 * Color id and name pair; it does not inherit BaseData.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class UnitData
    {
        public int ColorId;
        public string Name;
    }
}
