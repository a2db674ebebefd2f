/*
 * Base record with a color id and a required ShengWang amount.
 */
namespace DorraTec.Data
{
    public class ShengWangData : BaseData
    {
        public int ColorId;
        public int NeedShengWang;
    }
}
