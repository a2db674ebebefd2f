/*
 * Flat set of global tuning values held once per GameData: integer counts, double hour and cost
 * values, and long intervals.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class CommonConfig
    {
        public int ExpInterval;
        public int YearScale;
        public int DailyAdCount;
        public int DailyXianYuanCount;
        public double MiJingMaxHours;
        public int DailyShiDaoCount;
        public double DaoGuoCost;
        public long TiaoZhanZuZhangInterval;
        public long ChangeTianFuInterval;
    }
}
