/*
 * Request message carrying a single string, serialized as one tagged string field under tag 1 and
 * read back when that tag arrives.
 */
using System.IO;

namespace DorraTec.Data
{
    public class DingZhiChengHaoRequestModel : DataModel
    {
        public string ChengHao;
        public override short Type => RequestType.DingZhiChengHao;

        /// <summary>
        /// The parameterless form starts with an empty string, so an instance read from a stream
        /// without the tag keeps string.Empty rather than null.
        /// </summary>
        public DingZhiChengHaoRequestModel() : this(string.Empty)
        {

        }

        public DingZhiChengHaoRequestModel(string chengHao)
        {
            ChengHao = chengHao;
        }

        private class Types
        {
            public const byte ChengHao = 1;
        }

        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.ChengHao:
                    ChengHao = Helper.ReadString(br);
                    break;
            }
        }
        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteString(bw, Types.ChengHao, ChengHao);
        }
    }
}
