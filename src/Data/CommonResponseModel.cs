/*
 * Carries a response whose message id is chosen at construction, with an optional id, a 32-bit
 * value and a 64-bit value. Write emits only the values that are set, and Read fills only those
 * whose tags arrive, so unset values stay null end to end.
 */
using System.IO;

namespace DorraTec.Data
{
    public class CommonResponseModel : DataModel
    {
        class Types
        {
            public const byte Id = 1;
            public const byte ValueInt32 = 2;
            public const byte ValueInt64 = 3;
        }
        private short type;
        public override short Type
        {
            get
            {
                return this.type;
            }
        }

        public int? Id;

        public int? ValueInt32;

        public long? ValueInt64;

        /// <summary>
        /// Protected, so outside code must pick a response type; the type stays 0 when this
        /// constructor is used.
        /// </summary>
        protected CommonResponseModel()
        {
        }
        public CommonResponseModel(short type)
        {
            this.type = type;
        }
        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Id:
                    Id = (int)Helper.ReadNumber(br);
                    break;
                case Types.ValueInt32:
                    // The number is cast to int here, while ValueInt64 below keeps the full number
                    // read, so a value too large for int must use ValueInt64.
                    ValueInt32 = (int)Helper.ReadNumber(br);
                    break;
                case Types.ValueInt64:
                    ValueInt64 = Helper.ReadNumber(br);
                    break;
            }
        }

        protected override void Write(BinaryWriter bw)
        {
            if (Id.HasValue)
            {
                Helper.WriteNumber(bw, Types.Id, Id.Value);
            }

            if (ValueInt32.HasValue)
            {
                Helper.WriteNumber(bw, Types.ValueInt32, ValueInt32.Value);
            }

            if(ValueInt64.HasValue)
            {
                Helper.WriteNumber(bw, Types.ValueInt64, ValueInt64.Value);
            }
        }
    }
}
