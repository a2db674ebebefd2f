using System.Collections.Generic;

namespace DorraTec.Data
{
    /// <summary>
    /// 道行
    /// </summary>
    public class DaoHang
    {
        /// <summary>
        /// 道行总数
        /// </summary>
        [Savable]
        public long Count;

        /// <summary>
        /// 悟道任务
        /// </summary>
        [Savable]
        public TaskObject WuDaoTask;

        /// <summary>
        /// 悟道请求时间
        /// </summary>
        [Savable]
        public long RequestTimestamp;

        /// <summary>
        /// 道行获取记录
        /// </summary>
        [Savable]
        public List<DaoHangItem> Items = new List<DaoHangItem>();
    }

    /// <summary>
    /// 道行获取记录
    /// </summary>
    [System.Serializable]
    public class DaoHangItem
    {
        /// <summary>
        /// 悟道地图level等于id
        /// </summary>
        [Savable]
        public int Id;

        /// <summary>
        /// 悟道获取到的道行总数
        /// </summary>
        [Savable]
        public int Count;

        /// <summary>
        /// 悟道循环次数
        /// </summary>
        [Savable]
        public int Turns;
    }
}
