/*
 * Base record with level and hour requirements, prerequisite ids, sub-item strings, color, level
 * step and three extra integer settings.
 */
using System;
using System.Collections.Generic;

namespace DorraTec.Data
{
    [Serializable]
    public class DaoXinData : BaseData
    {
        public int RequiredLevel;
        public int CostHours;
        public List<int> RequiredDaoXins = new List<int>();
        public List<string> SubItems = new List<string>();
        public int ColorId;
        public int LevelStep;

        public int DaoGuoBuff;
        public int MixTianDao;
        public int MixTianDaoTime;
    }
}
