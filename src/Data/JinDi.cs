/*
 * Forbidden-ground state. The saved data is the area list, the guard task with its request
 * timestamp, and a guard count. The two ratio methods sum AvailableTiaoZhanLevel over the areas.
 * That field is not saved, unlike TiaoZhanLevel, so the ratios depend on whatever was assigned to
 * it after loading.
 */
using System.Collections.Generic;

namespace DorraTec.Data
{
    /// <summary>
    /// 禁地
    /// </summary>
    [System.Serializable]
    public class JinDi : IRestorable
    {
        /// <summary>
        /// 禁地区域
        /// </summary>
        [Savable]
        public List<JinDiItem> Items;

        /// <summary>
        /// 守护任务
        /// </summary>
        [Savable]
        public TaskObject ShouHuTask;

        /// <summary>
        /// 守护任务请求时间
        /// </summary>
        [Savable]
        public long ShouHuTimestamp;

        /// <summary>
        /// 守护次数
        /// </summary>
        [Savable]
        public int ShouHuTimes;

        /// <summary>
        /// Both references start non-null, so Restore and the sums work on a new object.
        /// </summary>
        public JinDi()
        {
            Items = new List<JinDiItem>();
            ShouHuTask = new TaskObject();
        }

        /// <summary>
        /// Restore is forwarded to each area; it loops over Items, so the list must not be null.
        /// </summary>
        public void Restore()
        {
            foreach(var j in Items)
            {
                j.Restore();
            }
        }

        /// <summary>
        /// 获取禁地可用挑战等级总和
        /// </summary>
        /// <returns></returns>
        public int GetTotalTiaoZhanLevel()
        {
            // An empty Items list gives 0, which makes both ratios exactly 1.
            var totalTiaoZhanLevel = 0;
            foreach (var item in Items)
            {
                totalTiaoZhanLevel += item.AvailableTiaoZhanLevel;
            }

            return totalTiaoZhanLevel;
        }

        /// <summary>
        /// 获得总速度加成的比例
        /// </summary>
        public double GetTimeRatio()
        {
            // 每100级扣1%速度加成
            var totalTiaoZhanLevel = GetTotalTiaoZhanLevel();
            // For example, a total of 500 gives 1 - 0.05 = 0.95. A total of 10000 gives 0, and any
            // larger total gives a negative ratio.
            return 1 - totalTiaoZhanLevel * 0.0001;
        }

        /// <summary>
        /// 获取道果加成比例
        /// </summary>
        /// <returns></returns>
        public double GetDaoGuoRatio()
        {
            // For example, a total of 500 gives 1 + 0.5 = 1.5.
            var totalTiaoZhanLevel = GetTotalTiaoZhanLevel();

            // 每10级增加1%道果效果
            return 1 + totalTiaoZhanLevel * 0.001;
        }
    }


    /// <summary>
    /// 禁地项目
    /// </summary>
    [System.Serializable]
    public class JinDiItem : IRestorable
    {
        /// <summary>
        /// id
        /// </summary>
        [Savable]
        public int Id;

        /// <summary>
        /// 种族Id
        /// </summary>
        [Savable]
        public int ZhongZuId;

        /// <summary>
        /// 挑战等级
        /// </summary>
        [Savable]
        public int TiaoZhanLevel;

        /// <summary>
        /// 可用挑战等级
        /// </summary>
        public int AvailableTiaoZhanLevel;
        /// <summary>
        /// 已探索层度
        /// </summary>
        public int ExploredLevel;

        // 禁地项目构造函数
        public JinDiItem()
        {
        }

        public void Restore()
        {

        }
    }
}
