/*
 * Response message with a string, a timestamp and an int-to-int map, using a count tag followed by
 * key and value numbers, each under tag 0. Read handles one tag per call, so the three parts can
 * arrive in any order.
 */
using System.Collections.Generic;
using System.IO;

namespace DorraTec.Data
{
    public class LocationZhongZuResponseModel : DataModel
    {
        public override short Type => ResponseType.LocationZhongZuStatus;

        public Dictionary<int, int> Populations = new Dictionary<int, int>();
        public string ZuZhang;
        public long RequestTiaoZhanTimestamp;

        private class Types
        {
            public const byte ZuZhang = 1;
            public const byte RequestTiaoZhanTimestamp = 2;
            public const byte LocationZhongZuPopulation = 3;
        }

        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.ZuZhang:
                    ZuZhang = Helper.ReadString(br);
                    break;
                case Types.RequestTiaoZhanTimestamp:
                    RequestTiaoZhanTimestamp = Helper.ReadNumber(br);
                    break;
                case Types.LocationZhongZuPopulation:
                    long length = Helper.ReadNumber(br);
                    for (int i = 0; i < length; i += 1)
                    {
                        // Discards the per-number tag byte; keys and values are positional, key
                        // first.
                        br.ReadByte();
                        int key = (int)Helper.ReadNumber(br);
                        br.ReadByte();
                        int value = (int)Helper.ReadNumber(br);
                        // Duplicate keys throw from Dictionary.Add, and entries are added to
                        // whatever the map already holds.
                        Populations.Add(key, value);
                    }
                    break;
            }
        }
        protected override void Write(BinaryWriter bw)
        {
            // A null or empty string is not written at all, so the reader leaves ZuZhang at its
            // current value, which is null for a new instance.
            if (!string.IsNullOrEmpty(ZuZhang))
            {
                Helper.WriteString(bw, Types.ZuZhang, ZuZhang);
            }
            Helper.WriteNumber(bw, Types.RequestTiaoZhanTimestamp, RequestTiaoZhanTimestamp);

            Helper.WriteNumber(bw, Types.LocationZhongZuPopulation, Populations.Count);
            foreach (KeyValuePair<int, int> pair in Populations)
            {
                Helper.WriteNumber(bw, 0, pair.Key);
                Helper.WriteNumber(bw, 0, pair.Value);
            }
        }
    }
}
