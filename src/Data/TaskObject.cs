/*
 * Saved task record holding the task's level Id, its start time and its total loop count.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class TaskObject
    {
        [Savable]
        public int Id; // 任务级别

        [Savable]
        public long StartTime; // 任务开始时间

        [Savable]
        public int TotalTimes; // 总循环次数
    }
}
