/*
 * Lets one class carry any request that needs at most an id and a count. The message id comes from
 * the constructor, and each value goes on the wire only when it is set.
 */
using System.IO;

namespace DorraTec.Data
{
    public class CommonRequestModel : DataModel
    {
        class Types
        {
            public const byte Id = 1;
            public const byte Count = 2;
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

        public int? Count;


        /// <summary>
        /// Leaves the type at 0, which matches no RequestType constant.
        /// </summary>
        public CommonRequestModel()
        {

        }
        public CommonRequestModel(short type)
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
                case Types.Count:
                    Count = (int)Helper.ReadNumber(br);
                    break;
            }
        }

        protected override void Write(BinaryWriter bw)
        {
            // A null field is skipped, so after Read it stays null on the other side instead of
            // becoming 0.
            if (Id.HasValue)
            {
                Helper.WriteNumber(bw, Types.Id, Id.Value);
            }

            if (Count.HasValue)
            {
                Helper.WriteNumber(bw, Types.Count, Count.Value);
            }
        }
    }
}
