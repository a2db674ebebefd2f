/*
 * Base record for a location: color, level, description text, required counts, extra grants, a
 * unit's name, level and power, item counts, three time values and a buff.
 */
namespace DorraTec.Data
{
    public class LocationData : BaseData
    {
        public int ColorId;
        public int Level;
        public string PojieDescription;
        public int NeedDaoZhong;
        public int NeedDaDao;
        public int ExtraDaoXin;
        public int ExtraXianYuan;
        public string UnitName;
        public int UnitLevel;
        public int UnitPower;
        public int HasDaoGuoCount;
        public int ActiveDaoGuoCount;
        public int Time;
        public int StartTime;
        public int EndTime;
        public int Buff;
    }
}
