/*
 * Serializes a resource type together with a nested NumberRecord. The number is written as tag
 * Number with the value 1, followed by the nested record's own fields. ReadCore reads and discards
 * that value, then reads a new NumberRecord from the same stream.
 */
namespace DorraTec.Data
{
    public class ResourceRecord : BaseRecord
    {
        public ResourceType ResourceType;
        public NumberRecord Number;

        protected override int FieldCount => 2;

        protected override void ReadCore(System.IO.BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Type:
                    this.ResourceType = (ResourceType)Helper.ReadNumber(br);
                    break;
                case Types.Number:
                    // The value written with the Number tag is read only to move past it; the
                    // nested record's data follows it.
                    Helper.ReadNumber(br);
                    this.Number = new NumberRecord();
                    this.Number.Read(br);
                    break;
            }
        }

        protected override void WriteCore(System.IO.BinaryWriter bw)
        {
            Helper.WriteNumber(bw, Types.Type, (int)this.ResourceType);
            Helper.WriteNumber(bw, Types.Number, 1);
            // Number must be set before writing, because WriteCore does not create it and calls
            // Write on it directly.
            this.Number.Write(bw);
        }

        private class Types
        {
            public const byte Type = 1;
            public const byte Number = 2;
        }
    }
}
