/*
 * Response message carrying an int-to-int map. Write emits the entry count under tag 1, then each
 * key and value as numbers under tag 0. Read, on tag 1, reads that many pairs back into the
 * dictionary.
 */
using System.Collections.Generic;
using System.IO;

namespace DorraTec.Data
{
    public class LocationPopulationResponseModel : DataModel
    {
        public override short Type => ResponseType.LocationPopulations;

        public Dictionary<int, int> Populations = new Dictionary<int, int>();

        private class Types
        {
            public const byte Count = 1;
        }

        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Count:
                    long length = Helper.ReadNumber(br);
                    for (int i = 0; i < length; i += 1)
                    {
                        // Skips the tag byte written before each number; its value is not checked.
                        br.ReadByte();
                        int key = (int)Helper.ReadNumber(br);
                        br.ReadByte();
                        int value = (int)Helper.ReadNumber(br);
                        // Add throws ArgumentException if a key repeats or the dictionary already
                        // holds it from an earlier read.
                        Populations.Add(key, value);
                    }
                    break;
            }
        }
        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteNumber(bw, Types.Count, Populations.Count);
            foreach (KeyValuePair<int, int> pair in Populations)
            {
                Helper.WriteNumber(bw, 0, pair.Key);
                Helper.WriteNumber(bw, 0, pair.Value);
            }
        }
    }
}
