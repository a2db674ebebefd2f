/*
 * Base record with required level, exploration hours, sweep time and cost, an experience gain
 * percentage, prerequisite ids, sub-item strings and a color.
 */
using System;
using System.Collections.Generic;

namespace DorraTec.Data
{
    [Serializable]
    public class XianYuanData : BaseData
    {
        public int RequiredLevel;
        public double ExploreHours;
        public int SweepInSecond;
        public int SweepCost;
        public double GainExpPercentage;
        public List<int> RequiredXianYuans = new List<int>();
        public List<string> SubItems = new List<string>();
        public int ColorId;
    }
}
