/*
 * Response message pairing a string with a used count, serialized as a tagged string followed by a
 * tagged number. Read fills one field per incoming tag and reads nothing for other tags.
 */
using System.IO;

namespace DorraTec.Data
{
    public class DingZhiChengHaoResponseModel : DataModel
    {
        private string chengHao;
        private int usedCount;

        /// <summary>
        /// Defaults to an empty string and a count of zero for fields absent from the stream.
        /// </summary>
        public DingZhiChengHaoResponseModel() : this(string.Empty, 0)
        {
        }

        public DingZhiChengHaoResponseModel(string chengHao, int usedCount)
        {
            this.chengHao = chengHao;
            this.usedCount = usedCount;
        }

        public override short Type => ResponseType.DingZhiChengHao;

        public string ChengHao { get => chengHao; set => chengHao = value; }
        public int UsedCount { get => usedCount; set => usedCount = value; }

        private class Types
        {
            public const byte ChengHao = 1;
            public const byte UsedCount = 2;
        }

        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.ChengHao:
                    ChengHao = Helper.ReadString(br);
                    break;
                case Types.UsedCount:
                    // The count is read as a long and narrowed by a plain int cast, which wraps
                    // values beyond the int range in the default unchecked context.
                    UsedCount = (int)Helper.ReadNumber(br);
                    break;
            }
        }
        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteString(bw, Types.ChengHao, chengHao);
            Helper.WriteNumber(bw, Types.UsedCount, usedCount);
        }
    }
}
