/*
 * Base record with level cap, upgrade costs, acquisition probability, buff, color and property
 * count; not marked Serializable.
 */
namespace DorraTec.Data
{
    public class DaoGuoData : BaseData
    {
        public int MaxLevel;
        public int UpgradeExpConsume;
        public int UpgradeDunWuConsume;
        public double AcquisitionProbability;
        public double Buff;
        public int ColorId;
        public int BuffPropertiesCount;
    }
}
