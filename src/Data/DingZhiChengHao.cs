using System;

namespace DorraTec.Data
{
    /// <summary>
    /// 定制称号
    /// </summary>
    [Serializable]
    public class DingZhiChengHao : IRestorable
    {
        /// <summary>
        /// 是否已激活
        /// </summary>
        [Savable]
        public bool IsActived = false;

        /// <summary>
        /// 称号
        /// </summary>
        [Savable]
        public string ChengHao;

        /// <summary>
        /// 使用次数
        /// </summary>
        [Savable]
        public int UsedCount;

        /// <summary>
        /// 称号加成
        /// </summary>
        public double Buff = 1;

        public string BuffString;

        public void Restore()
        {
        }
    }
}
