/*
 * Response message carrying a list of log event records. Write emits the count under tag 1,
 * followed by each record's own encoding. Read, on that tag, reads that many records in order.
 */
using System.Collections.Generic;
using System.IO;

namespace DorraTec.Data
{
    public class LogEventsResponseModel : DataModel
    {
        public List<LogEventRecord> LogEvents = new List<LogEventRecord>();

        public override short Type => ResponseType.LogEvents;

        private class Types
        {
            public const byte Length = 1;
            public const byte SubLength = 2;
        }

        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Length:
                    long length = Helper.ReadNumber(br);
                    // Records are appended, so reading into a non-empty list keeps the existing
                    // entries; each record reads its own fields from the stream.
                    for (int i = 0; i < length; i += 1)
                    {
                        LogEventRecord levelRecord = new LogEventRecord();
                        levelRecord.Read(br);
                        LogEvents.Add(levelRecord);
                    }
                    break;
            }
        }
        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteNumber(bw, Types.Length, LogEvents.Count);
            for (int i = 0; i < LogEvents.Count; i += 1)
            {
                LogEvents[i].Write(bw);
            }
        }
    }
}
