using System.Collections.Generic;

namespace DorraTec.Data
{
    /// <summary>
    /// 势道
    /// </summary>
    [System.Serializable]
    public class ShiDao : IRestorable
    {
        /// <summary>
        /// 当前道场势道层数
        /// </summary>
        [Savable]
        public int ShiDaoCount;

        /// <summary>
        /// 当前道场历史势道总层数
        /// </summary>
        [Savable]
        public int TotalShiDaoCount;

        /// <summary>
        /// 当前道场积分
        /// </summary>
        [Savable]
        public int JiFen;

        /// <summary>
        /// 当前道场可用挑战次数
        /// </summary>
        [Savable]
        public int TiaoZhanCount;

        /// <summary>
        /// 当前道场历史挑战总次数
        /// </summary>
        [Savable]
        public int TotalTiaoZhanCount;

        /// <summary>
        /// 当前道场势道最后一次增长的时间（为了同步）,以秒为单位
        /// </summary>
        [Savable]
        public long RequestShiDaoTimestamp;

        /// <summary>
        /// 当前道场挑战最后一次挑战的时间（为了同步）,以秒为单位
        /// </summary>
        [Savable]
        public long RequestTiaoZhanTimestamp;

        /// <summary>
        /// 出战记录
        /// </summary>
        [Savable]
        public List<ShiDaoLog> BattleLog;

        public int BuffCount;
        public int TotalCount;

        /// <summary>
        /// Only the battle log is created here. The counters start at 0 until loaded.
        /// </summary>
        public ShiDao()
        {
            BattleLog = new List<ShiDaoLog>();
        }

        public void Restore()
        {
        }
    }
}
