/*
 * Base record with a ZhongZu number, a layer count and an output string.
 */
namespace DorraTec.Data
{
    public class JinDiData : BaseData
    {
        public int ZhongZu;
        public int LayersCount;
        public string Output;
    }
}
