/*
 * Response message with two counts, a reward string and a list of log lines. Write sends both
 * counts and the reward string, then the log count under tag 4, followed by each line as a tagged
 * string. Read restores each part as its tag arrives.
 */
using System.Collections.Generic;
using System.IO;

namespace DorraTec.Data
{
    public class ShiDaoStatusResponseModel : DataModel
    {
        public int ShiDaoCount;
        public string Rewards;
        public int TiaoZhanCount;
        /// <summary>
        /// Logs start empty and Read appends, so lines accumulate if one instance reads more than
        /// one log block.
        /// </summary>
        public List<string> Logs = new List<string>();
        public override short Type => ResponseType.ShiDaoStatus;

        private class Types
        {
            public const byte ShiDaoCount = 1;
            public const byte Rewards = 2;
            public const byte TiaoZhanCount = 3;
            public const byte LogLength = 4;
        }
        
        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.ShiDaoCount:
                    ShiDaoCount = (int)Helper.ReadNumber(br);
                    break;
                case Types.Rewards:
                    Rewards = Helper.ReadString(br);
                    break;
                case Types.TiaoZhanCount:
                    TiaoZhanCount = (int)Helper.ReadNumber(br);
                    break;
                case Types.LogLength:
                    long length = Helper.ReadNumber(br);
                    for (int i = 0; i < length; i += 1)
                    {
                        // Each log string carries a tag byte that is skipped unread, so the tag
                        // written with it does not matter to this reader.
                        br.ReadByte();
                        string log = Helper.ReadString(br);
                        Logs.Add(log);
                    }
                    break;
            }
        }
        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteNumber(bw, Types.ShiDaoCount, ShiDaoCount);
            Helper.WriteNumber(bw, Types.TiaoZhanCount, TiaoZhanCount);

            Helper.WriteString(bw, Types.Rewards, Rewards);

            Helper.WriteNumber(bw, Types.LogLength, Logs.Count);
            foreach (string log in Logs)
            {
                Helper.WriteString(bw, Types.ShiDaoCount, log);
            }
        }
    }
}
