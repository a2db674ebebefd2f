/*
 * DaoGuo keeps the saved DaoGuoItem list; everything else in it is derived by Restore. Restore
 * counts the active items, groups them by main DaoXin index, and picks the active DaoYuan from the
 * highest-index group, taking the best Quality and then the best Level. It then sets DaoYuanBuff
 * from the largest number of active items that share one DaoYuanType. Last, it builds a
 * "name·level|…" summary with the chosen DaoYuan tag appended. DaoGuoItem.Restore has to run
 * before DaoYuanType is read, and DaoGuo.Restore calls it only for active items.
 */
using System.Collections.Generic;
using System.Text;

namespace DorraTec.Data
{
    /// <summary>
    /// 道果
    /// </summary>
    public class DaoGuo : IRestorable
    {
        /// <summary>
        /// 激活的道源
        /// </summary>
        public int ActiveDaoYuanType;

        /// <summary>
        /// 激活的道源的简单描述
        /// </summary>
        public string ActiveDaoYuanSimple;

        /// <summary>
        /// 激活的道源
        /// </summary>
        public string ActiveDaoYuanName;

        /// <summary>
        /// 道源激活所带来的Buff
        /// </summary>
        public int DaoYuanBuff;

        /// <summary>
        /// 道果简述
        /// </summary>
        public string DaoGuoSummary;

        /// <summary>
        /// 已激活道果数量
        /// </summary>
        public int ActiveDaoGuoCount;

        /// <summary>
        /// 道果收集总数
        /// </summary>
        public int DaoGuoCount;

        /// <summary>
        /// Only Items is saved; every other field of DaoGuo is recomputed by Restore.
        /// </summary>
        [Savable]
        public List<DaoGuoItem> Items = new List<DaoGuoItem>();

        public void Restore()
        {
            // These fields are reset on every call, so a repeated Restore does not build on the
            // previous result.
            ActiveDaoYuanName = "暂无激活道源";
            DaoGuoSummary = "暂无激活道果";
            ActiveDaoYuanType = -1;
            ActiveDaoGuoCount = 0;
            DaoYuanBuff = 0;
            // Counts every item, active or not, whereas ActiveDaoGuoCount counts only the active
            // ones.
            DaoGuoCount = Items.Count;
            int wuCount = 0;
            int zhiCount = 0;
            int jingCount = 0;

            // 用于取道源，道心遵循：优先大道心，品质优先，等级优先
            // 例如有战道和玄道，分别是1和4大道心，则以玄道道源为主
            Dictionary<int, List<DaoGuoItem>> daoXinItems = new Dictionary<int, List<DaoGuoItem>>();

            foreach (var item in Items)
            {
                if (item.IsActive)
                {
                    ActiveDaoGuoCount++;
                    // This call sets DaoYuanType, which the switch below depends on.
                    item.Restore();

                    // 取得主道心
                    int daoXinIndex = (item.Type - 1) / 9 + 1;

                    // The DaoXin index groups Types in blocks of nine: Types 1–9 give 1 and Types
                    // 10–18 give 2. For example, Type 12 gives 11 / 9 + 1 = 2.
                    if (!daoXinItems.ContainsKey(daoXinIndex))
                    {
                        daoXinItems[daoXinIndex] = new List<DaoGuoItem>();
                    }

                    daoXinItems[daoXinIndex].Add(item);

                    // DaoYuanType is (Type - 1) % 3, so Type 12 gives 2. Type 0 gives -1 under C#
                    // remainder rules and is counted by none of the cases.
                    switch (item.DaoYuanType)
                    {
                        case 0:
                            wuCount += 1;
                            break;

                        case 1:
                            zhiCount += 1;
                            break;

                        case 2:
                            jingCount += 1;
                            break;
                    }
                }
            }

            // Runs only when at least one item is active; otherwise the defaults set above remain.
            if (daoXinItems.Count > 0)
            {
                int maxDaoXinIndex = 0;
                List<DaoGuoItem> maxDaoXinItems = null;

                // Keeps the group with the largest DaoXin index.
                foreach (var pair in daoXinItems)
                {
                    if(pair.Key > maxDaoXinIndex)
                    {
                        maxDaoXinIndex = pair.Key;
                        maxDaoXinItems = pair.Value;
                    }
                }

                int maxQualityIndex = 0;
                int maxLevel = 0;
                DaoGuoItem maxDaoGuoItem = null;

                // The candidate must have strictly higher Quality, or equal Quality and strictly
                // higher Level, so on a full tie the earlier item in the list stays selected.
                foreach (var candidate in maxDaoXinItems)
                {
                    if(candidate.Quality > maxQualityIndex || (candidate.Quality == maxQualityIndex && candidate.Level > maxLevel))
                    {
                        maxDaoGuoItem = candidate;
                        maxQualityIndex = candidate.Quality;
                        maxLevel = candidate.Level;
                    }
                }

                ActiveDaoYuanType = maxDaoGuoItem.DaoYuanType;
                ActiveDaoYuanSimple = maxDaoGuoItem.GetDaoYuanSimple();
                ActiveDaoYuanName = maxDaoGuoItem.GetDaoYuan();

                // Takes the largest of the three DaoYuan counts, whichever type the chosen item
                // has. For example, wu 3, zhi 1 and jing 2 give 3, so DaoYuanBuff becomes 20.
                var finalValue = wuCount > zhiCount ? wuCount : zhiCount;
                finalValue = finalValue > jingCount ? finalValue : jingCount;

                // A largest count of 0, 1 or more than 12 falls to the default and gives no buff.
                switch (finalValue)
                {
                    case 2: DaoYuanBuff = 10; break;
                    case 3: DaoYuanBuff = 20; break;
                    case 4: DaoYuanBuff = 35; break;
                    case 5: DaoYuanBuff = 50; break;
                    case 6: DaoYuanBuff = 70; break;
                    case 7: DaoYuanBuff = 90; break;
                    case 8: DaoYuanBuff = 120; break;
                    case 9:
                    case 10:
                    case 11:
                    case 12: DaoYuanBuff = 150; break;
                    default: DaoYuanBuff = 0; break;
                }
            }

            var sb = new StringBuilder();
            // Entries follow the order of Items, and each name already carries color markup from
            // GetName.
            foreach (var item in Items)
            {
                if (item.IsActive)
                {
                    sb.Append(item.GetName());
                    sb.Append("·");
                    sb.Append(item.Level);
                    sb.Append("|");
                }
            }

            // Removes the trailing "|" and appends the chosen DaoYuan tag; for example, "A·3|B·5|"
            // becomes "A·3|B·5【境】".
            if (sb.Length > 2)
            {
                sb.Remove(sb.Length - 1, 1);
                sb.Append(ActiveDaoYuanSimple);
            }

            DaoGuoSummary = sb.ToString();

            // With no active items the builder is empty, so the fallback text is restored.
            if(string.IsNullOrEmpty(DaoGuoSummary))
            {
                DaoGuoSummary = "暂无激活道果";
            }
        }
    }

    /// <summary>
    /// 道果子项目
    /// </summary>
    [System.Serializable]
    public class DaoGuoItem
    {
        /// <summary>
        /// 【主键】道果Id
        /// </summary>
        [Savable]
        public int Id;

        /// <summary>
        /// 道果品质
        /// </summary>
        [Savable]
        public int Quality;

        /// <summary>
        /// 道果子属性类型
        /// </summary>
        [Savable]
        public int Type;

        /// <summary>
        /// 道果品级
        /// </summary>
        [Savable]
        public int Level;

        /// <summary>
        /// 属性类型列表
        /// </summary>
        [Savable]
        public List<int> AttributeTypes;

        /// <summary>
        /// 是否激活
        /// </summary>
        [Savable]
        public bool IsActive;

        /// <summary>
        /// 道源类型（玩家无需设置）
        /// </summary>
        public int DaoYuanType;

        // 道果构造函数
        public DaoGuoItem()
        {
            // Starts with an empty list so that AttributeTypes is never null on a new item.
            AttributeTypes = new List<int>();
        }

        // 恢复道果
        public void Restore()
        {
            // The DaoYuan cycles 0, 1, 2 with Type; for example, Type 5 gives 4 % 3 = 1.
            DaoYuanType = (Type - 1) % 3;
        }

        // 获得道源简述
        public string GetDaoYuanSimple()
        {
            string daoYuanSimple = string.Empty;

            // A DaoYuanType outside 0–2 returns an empty string.
            switch (DaoYuanType)
            {
                case 0:
                    daoYuanSimple = "【无】";
                    break;
                case 1:
                    daoYuanSimple = "【止】";
                    break;
                case 2:
                    daoYuanSimple = "【境】";
                    break;
            }

            return daoYuanSimple;
        }

        // 获得道源
        public string GetDaoYuan()
        {
            // Keeps the placeholder text when DaoYuanType is outside 0–2.
            string daoYuan = "暂无激活道源";

            switch (DaoYuanType)
            {
                case 0:
                    daoYuan = "无之道";
                    break;
                case 1:
                    daoYuan = "止之道";
                    break;
                case 2:
                    daoYuan = "境之道";
                    break;
            }

            return daoYuan;
        }

        // 获得克制的道源
        public string GetRestrainedDaoYuan()
        {
            string restrainedDaoYuan = "暂无道源";

            // Each type returns the name of type (DaoYuanType + 1) % 3, so the mapping goes 0→1,
            // 1→2 and 2→0.
            switch (DaoYuanType)
            {
                case 0:
                    restrainedDaoYuan = "止之道";
                    break;
                case 1:
                    restrainedDaoYuan = "境之道";
                    break;
                case 2:
                    restrainedDaoYuan = "无之道";
                    break;
            }

            return restrainedDaoYuan;
        }

        // 获得道果名称（带颜色）
        public string GetName()
        {
            // Finds the DaoXin whose Id equals the item's block of nine, computed the same way as
            // in DaoGuo.Restore.
            var daoXin = GameData.Instance.DaoXins.Find(d => d.Id == (Type - 1) / 9 + 1);
            // The index is the Type's position 0–8 within its block; for example, Type 12 in
            // DaoXin 2 gives 12 - 9 - 1 = 2.
            var subName = daoXin.SubItems[Type - (daoXin.Id - 1) * 9 - 1];
            // Drops the last two characters of the sub-item name, so each entry must be at least
            // two characters long.
            subName = subName.Substring(0, subName.Length - 2);
            // The color comes from the DaoGuos entry whose Id equals this item's Quality.
            return Helper.GetColoredText(subName, GameData.Instance.DaoGuos.Find(d => d.Id == Quality).ColorId);
        }

        public string GetQualityName()
        {
            string qualityName = string.Empty;

            // Qualities 1–9 map to tier names. Any other value yields empty text, which is still
            // wrapped in color tags.
            switch (Quality)
            {
                case 1:
                    qualityName = "一阶";
                    break;
                case 2:
                    qualityName = "二阶";
                    break;
                case 3:
                    qualityName = "三阶";
                    break;
                case 4:
                    qualityName = "四阶";
                    break;
                case 5:
                    qualityName = "五阶";
                    break;
                case 6:
                    qualityName = "六阶";
                    break;
                case 7:
                    qualityName = "七阶";
                    break;
                case 8:
                    qualityName = "八阶";
                    break;
                case 9:
                    qualityName = "九阶";
                    break;
            }

            // Needs a DaoGuos entry for the Quality; Find returns null when there is none.
            return Helper.GetColoredText(qualityName, GameData.Instance.DaoGuos.Find(d => d.Id == Quality).ColorId);
        }
    }
}
