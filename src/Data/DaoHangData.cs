/*
 * Base record with a time cost, a per-minute experience cost and its cap, a gain range and
 * gain-decrease percentages.
 */
namespace DorraTec.Data
{
    public class DaoHangData : BaseData
    {
        public double CostSecond;
        public int CostExpInMinutes;
        public int MaxCostExpInMinutes;
        public int MinGain;
        public int MaxGain;
        public int GainDecreasePercentage;
        public int MinGainPercentage;
    }
}
