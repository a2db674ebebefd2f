/*
 * Serializes a TianDaoGift as five tagged fields, reading into and writing from the gift instance
 * that every record is created with.
 */
using System;

namespace DorraTec.Data
{
    public class TianDaoGiftRecord : BaseRecord
    {
        /// <summary>
        /// Created at declaration so that ReadCore can assign gift members on a freshly constructed
        /// record. Setting it to null would make both ReadCore and WriteCore throw.
        /// </summary>
        public TianDaoGift TianDaoGift = new TianDaoGift();
        protected override int FieldCount => 5;

        protected override void ReadCore(System.IO.BinaryReader br, byte type)
        {
            switch (type)
            {
                // Tag names differ from the gift's member names: Id fills Ident, Type fills
                // ResourceType and Number fills Count.
                case Types.Id:
                    this.TianDaoGift.Ident = Helper.ReadString(br);
                    break;
                case Types.Type:
                    // ResourceType is an int on the gift, so the value is only narrowed from long
                    // and not cast to an enum, unlike in ResourceRecord.
                    this.TianDaoGift.ResourceType = (int)Helper.ReadNumber(br);
                    break;
                case Types.Message:
                    this.TianDaoGift.Message = Helper.ReadString(br);
                    break;
                case Types.Number:
                    // Count is narrowed to int, so a stored value outside int range keeps only its
                    // low 32 bits.
                    this.TianDaoGift.Count = (int)Helper.ReadNumber(br);
                    break;
                case Types.Title:
                    this.TianDaoGift.Title = Helper.ReadString(br);
                    break;
            }
        }

        protected override void WriteCore(System.IO.BinaryWriter bw)
        {
            Helper.WriteString(bw, Types.Id, this.TianDaoGift.Ident);
            Helper.WriteNumber(bw, Types.Type, this.TianDaoGift.ResourceType);
            Helper.WriteString(bw, Types.Message, this.TianDaoGift.Message);
            Helper.WriteNumber(bw, Types.Number, this.TianDaoGift.Count);
            Helper.WriteString(bw, Types.Title, this.TianDaoGift.Title);
        }

        /// <summary>
        /// These five tags are what ReadCore dispatches on, so changing one stops data written
        /// earlier from loading into that field.
        /// </summary>
        private class Types        
        {
            public const byte Id = 1;
            public const byte Type = 2;
            public const byte Message = 3;
            public const byte Number = 4;
            public const byte Title = 5;
        }
    }
}
