/*
 * Holds a Number for serialization as three tagged fields. The record keeps number.Clone() rather
 * than the argument itself, and it writes the base value as a long fixed-point integer scaled by
 * 1e11, next to the unit id and the power.
 */
namespace DorraTec.Data
{
    public class NumberRecord : BaseRecord
    {
        public Number Number;

        protected override int FieldCount => 3;

        /// <summary>
        /// Gives ReadCore a Number to fill in when a record is created empty before reading.
        /// </summary>
        public NumberRecord() : this(new Number())
        {
        }

        public NumberRecord(Number number)
        {
            this.Number = number.Clone();
        }

        protected override void ReadCore(System.IO.BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Base:
                    //1e7 * 1e4
                    double baseValue = Helper.ReadNumber(br);
                    // Reverses the scaling in WriteCore, so a stored 250000000000 reads back as
                    // 2.5.
                    this.Number.BaseValue = baseValue / 1e11;
                    break;
                case Types.UnitId:
                    this.Number.UnitId = (int)Helper.ReadNumber(br);
                    break;
                case Types.Power:
                    this.Number.Power = (int)Helper.ReadNumber(br);
                    break;
            }
        }

        protected override void WriteCore(System.IO.BinaryWriter bw)
        {
            //1e7 * 1e4
            Helper.WriteNumber(bw, Types.Base, (long)(this.Number.BaseValue * 1e11));
            Helper.WriteNumber(bw, Types.UnitId, this.Number.UnitId);
            Helper.WriteNumber(bw, Types.Power, this.Number.Power);
        }

        private class Types
        {
            public const byte Base = 1;
            public const byte UnitId = 2;
            public const byte Power = 3;
        }
    }
}
