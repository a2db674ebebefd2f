/*
 * Response message with a list of resource records and a time value. Write sends Time first, then
 * the record count under tag 1, followed by each record's own encoding. Read appends that many
 * records when the count tag arrives.
 */
using System.Collections.Generic;
using System.IO;

namespace DorraTec.Data
{
    public class OfflineRewardResponseModel : DataModel
    {
        public List<ResourceRecord> Records = new List<ResourceRecord>();
        public long Time;
        public override short Type => ResponseType.OfflineReward;

        private class Types
        {
            public const byte Length = 1;
            public const byte Time = 2;
        }

        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Length:
                    long length = Helper.ReadNumber(br);
                    for (int i = 0; i < length; i += 1)
                    {
                        ResourceRecord record = new ResourceRecord();
                        record.Read(br);
                        Records.Add(record);
                    }
                    break;
                case Types.Time:
                    Time = Helper.ReadNumber(br);
                    break;
            }

            // After the local switch, every tag is also passed to the DataModel base Read,
            // including the tags handled here.
            base.Read(br, type);
        }
        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteNumber(bw, Types.Time, Time);
            Helper.WriteNumber(bw, Types.Length, Records.Count);
            for (int i = 0; i < Records.Count; i += 1)
            {
                Records[i].Write(bw);
            }
        }
    }
}
