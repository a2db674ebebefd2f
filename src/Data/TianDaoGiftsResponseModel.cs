/*
 * Response message carrying a list of gift records, written as a count under tag 1 followed by
 * each record's own encoding, and read back by creating and reading that many records.
 */
using System.Collections.Generic;
using System.IO;

namespace DorraTec.Data
{
    public class TianDaoGiftsResponseModel : DataModel
    {
        public override short Type => ResponseType.RetreiveGifts;

        public List<TianDaoGiftRecord> TianDaoGiftRecords = new List<TianDaoGiftRecord>();

        private class Types
        {
            public const byte Length = 1;
        }

        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Length:
                    long length = Helper.ReadNumber(br);
                    // The count is a long from the stream; each loop step builds a fresh record,
                    // lets it read itself, and appends it to the list.
                    for (int i = 0; i < length; i += 1)
                    {
                        TianDaoGiftRecord levelRecord = new TianDaoGiftRecord();
                        levelRecord.Read(br);
                        TianDaoGiftRecords.Add(levelRecord);
                    }
                    break;
            }
        }
        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteNumber(bw, Types.Length, TianDaoGiftRecords.Count);
            for (int i = 0; i < TianDaoGiftRecords.Count; i += 1)
            {
                TianDaoGiftRecords[i].Write(bw);
            }
        }
    }
}
