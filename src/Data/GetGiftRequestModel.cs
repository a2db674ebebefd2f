/*
 * Sends one string Id as a request with id RequestType.GetGift; no constructor sets Id, so it is
 * null until assigned.
 */
namespace DorraTec.Data
{
    public class GetGiftRequestModel : DataModel
    {
        public override short Type => RequestType.GetGift;

        public string Id;

        protected override void Read(System.IO.BinaryReader br, byte type)
        {
            switch(type)
            {
                case Types.Id:
                    Id = Helper.ReadString(br);
                    break;
            }
        }

        protected override void Write(System.IO.BinaryWriter bw)
        {
            // Id is written under its tag whether or not it has been set.
            Helper.WriteString(bw, Types.Id, Id);
        }

        private class Types
        {
            public const byte Id = 1;
        }
    }
}
