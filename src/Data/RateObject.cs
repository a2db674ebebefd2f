using System;

namespace DorraTec.Data
{
    /// <summary>
    /// 几率相关的Object
    /// </summary>
    [Serializable]
    public class RateObject
    {
        /// <summary>
        /// Percentage chance and quantity range per roll. BaseRate is the starting rate used for
        /// upgrades.
        /// </summary>
        public int Rate; // 几率
        public int BaseRate; // 基础几率（用于升级用）
        public int MinCount = 1; // 最小数量
        public int MaxCount = 1; // 最大数量
    }
}
