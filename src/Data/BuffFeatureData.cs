/*
 * Game-data record for a buff-carrying feature: location and level requirements, count limit,
 * level step, keyed buff numbers, cost, color and upgrade experience.
 */
using System;
using System.Collections.Generic;

namespace DorraTec.Data
{
    [Serializable]
    public class BuffFeatureData : BaseData
    {
        public int LocationId;
        public int RequiredLevel;
        public int MaxCount;
        public int LevelStep;
        /// <summary>
        /// Both lists start empty, so a record without these entries still has non-null lists.
        /// </summary>
        public List<KVBuffTypeNumber> Buffs = new List<KVBuffTypeNumber>();
        public int CostExpPercentage;
        public int ColorId;
        public List<Number> UpgradeExp = new List<Number>();
    }
}
