/*
 * Base record with a restrain value and primary and secondary attribute-buff pairs.
 */
namespace DorraTec.Data
{
    public class XiangXingData : BaseData
    {
        public int Restrain;
        public int PrimaryAttribute;
        public double PrimaryBuff;
        public int SecondaryAttribute;
        public double SecodaryBuff;
    }
}
