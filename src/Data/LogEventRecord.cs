/*
 * Stores an age and a level as tagged fields. Age is a double in memory but is written cast to
 * long, so a fractional part is lost on a write and read round trip.
 */
using System.IO;

namespace DorraTec.Data
{
    public class LogEventRecord : BaseRecord
    {
        public double Age;
        public int Level;

        protected override int FieldCount => 2;

        protected override void ReadCore(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Age:
                    this.Age = Helper.ReadNumber(br);
                    break;
                case Types.Level:
                    this.Level = (int)Helper.ReadNumber(br);
                    break;
            }
        }

        protected override void WriteCore(BinaryWriter bw)
        {
            // The cast truncates toward zero, so an Age of 12.9 is written as 12 and reads back as
            // 12.0.
            Helper.WriteNumber(bw, Types.Age, (long)this.Age);
            Helper.WriteNumber(bw, Types.Level, this.Level);
        }

        private class Types
        {
            public const byte Age = 1;
            public const byte Level = 2;
        }
    }
}
