/*
 * Base for a player's buff-granting collections. The only saved state is MadeItems, a list of item
 * id and count pairs that Make increments. Restore rebuilds the derived strings and totals from
 * those counts, using the definitions Helper.GetBuffFeatures returns for the subclass's
 * FeatureType. It produces three views: one string per item id, one merged string per LocationId,
 * and an overall string with its buff list. Restore has to run again after MadeItems changes,
 * otherwise the derived fields keep their old values.
 */
using System.Collections.Generic;

namespace DorraTec.Data
{
    [System.Serializable]
    public abstract class BaseFeature : IRestorable
    {
        /// <summary>
        /// These four fields are not Savable; Restore recomputes them from MadeItems.
        /// </summary>
        public string TotalBuffStrings;
        public List<KVBuffTypeNumber> TotalBuffs;
        public Dictionary<int, string> SingleBuffString;
        public Dictionary<int, string> LocationsBuffString;

        public abstract FeatureType FeatureType { get; }

        [Savable]
        public List<KVIntInt> MadeItems = new List<KVIntInt>();

        public BaseFeature()
        {
            SingleBuffString = new Dictionary<int, string>();
            LocationsBuffString = new Dictionary<int, string>();
        }

        /// <summary>
        /// Sums the counts of all made items, so an id made three times contributes 3.
        /// </summary>
        public virtual int GetTotalBuffCount()
        {
            var totalCount = 0;
            foreach (var feature in MadeItems)
            {
                totalCount += feature.Value;
            }

            return totalCount;
        }

        public virtual void Restore()
        {
            var buffValues = new List<KVBuffTypeNumber>();

            var buffValuesDict = new Dictionary<int, List<KVBuffTypeNumber>>();

            foreach (var item in MadeItems)
            {
                // Every saved id needs a matching definition for this FeatureType.
                // Helper.AdjustBuffFeatures removes ids that have none.
                var bf = Helper.GetBuffFeatures(FeatureType).Find(d => d.Id == item.Key);
                // The per-count overload compounds Exp buffs over the item's count and returns
                // multipliers in BuffValues; these are merged later.
                BuffAndString buffAndString = Helper.GetBuffAndString(bf.Buffs, item.Value);
                SingleBuffString[item.Key] = buffAndString.BuffString;
                buffValues.AddRange(buffAndString.BuffValues);

                // Groups the item's buff values under the definition's LocationId so that each
                // location gets its own combined string.
                if (!buffValuesDict.ContainsKey(bf.LocationId))
                {
                    buffValuesDict.Add(bf.LocationId, new List<KVBuffTypeNumber>());
                }
                buffValuesDict[bf.LocationId].AddRange(buffAndString.BuffValues);
            }

            foreach (var buffDic in buffValuesDict)
            {
                // The list overload multiplies Exp multipliers together and adds the DaoXin and
                // XianYuan values before formatting.
                BuffAndString buffAndString = Helper.GetBuffAndString(buffDic.Value);
                LocationsBuffString[buffDic.Key] = buffAndString.BuffString;
            }

            BuffAndString totalBuffAndString = Helper.GetBuffAndString(buffValues);

            TotalBuffStrings = totalBuffAndString.BuffString;
            TotalBuffs = totalBuffAndString.BuffValues;
        }

        public void Make(int id)
        {
            // A repeated id increments the existing pair's count instead of adding a duplicate
            // entry.
            if (MadeItems.ContainsKey(id))
            {
                MadeItems.Get(id).Value++;
            }
            else
            {
                MadeItems.Add(new KVIntInt(id, 1));
            }
        }

        public void Clear()
        {
            MadeItems.Clear();
        }
    }
}
