/*
 * Response message holding an integer Spacing and a list of ranking records. Write sends Spacing,
 * then the record count under tag 1 and each record's own encoding. Read handles each tag as it
 * arrives.
 */
using System.Collections.Generic;
using System.IO;

namespace DorraTec.Data
{
    public class RankingResponseModel : DataModel
    {
        /// <summary>
        /// Sent as a number and narrowed to int on read.
        /// </summary>
        public int Spacing;
        public List<RankingRecord> RankingRecords = new List<RankingRecord>();
        public override short Type => ResponseType.Ranking;

        private class Types
        {
            public const byte Length = 1;
            public const byte Spacing = 2;
        }

        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteNumber(bw, Types.Spacing, Spacing);
            Helper.WriteNumber(bw, Types.Length, RankingRecords.Count);
            foreach (RankingRecord record in RankingRecords)
            {
                record.Write(bw);
            }
        }

        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Length:
                    long length = Helper.ReadNumber(br);
                    // Reads exactly the announced count of records, each consuming its own fields,
                    // and appends them to the existing list.
                    for (int i = 0; i < length; i += 1)
                    {
                        RankingRecord record = new RankingRecord();
                        record.Read(br);
                        RankingRecords.Add(record);
                    }
                    break;
                case Types.Spacing:
                    Spacing = (int)Helper.ReadNumber(br);
                    break;
            }
        }
    }
}
