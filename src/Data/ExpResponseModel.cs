/*
 * Response message reporting an experience value and its change, plus two flags, an age and a
 * reason string. Current and Delta are written as two NumberRecords after a count tag, and the
 * booleans travel as the numbers 1 or 0. Read is called once per tag; the count tag triggers
 * reading that many records back to back.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DorraTec.Data
{
    public class ExpResponseModel : DataModel
    {
        public Number Current;
        public Number Delta;
        public bool UpdateExpTime;
        public bool GreaterThan0;
        public long Age;
        public string Reason;

        public override short Type => ResponseType.Exp;

        private class Types
        {
            public const byte Length = 1;
            public const byte UpdateExpTime = 2;
            public const byte GreaterThan0 = 3;
            public const byte Reason = 4;
            public const byte Age = 5;
        }

        /// <summary>
        /// Default: two fresh Numbers, age 0, GreaterThan0 true, UpdateExpTime false and an empty
        /// reason.
        /// </summary>
        public ExpResponseModel() : this(new Number(), new Number(), 0, true, false, "")
        {

        }

        public ExpResponseModel(Number current, Number delta, long age = 0, bool greaterThan0 = true, bool updateExpTime = false, string reason = "")
        {
            Current = current;
            Delta = delta;
            UpdateExpTime = updateExpTime;
            GreaterThan0 = greaterThan0;
            Reason = reason;
            Age = age;
        }

        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Length:
                    long length = Helper.ReadNumber(br);
                    List<NumberRecord> numbers = new List<NumberRecord>();
                    // Every announced record is consumed so the stream stays aligned, but only
                    // indexes 0 and 1 are kept, so the block must hold at least two records.
                    for (int i = 0; i < length; i += 1)
                    {
                        NumberRecord record = new NumberRecord();
                        record.Read(br);
                        numbers.Add(record);
                    }
                    Current = numbers[0].Number;
                    Delta = numbers[1].Number;
                    break;
                case Types.UpdateExpTime:
                    // Any value other than 1, such as 2, reads as false.
                    UpdateExpTime = Helper.ReadNumber(br) == 1;
                    break;
                case Types.GreaterThan0:
                    GreaterThan0 = Helper.ReadNumber(br) == 1;
                    break;
                case Types.Reason:
                    Reason = Helper.ReadString(br);
                    break;
                case Types.Age:
                    Age = Helper.ReadNumber(br);
                    break;
            }
        }
        protected override void Write(BinaryWriter bw)
        {
            // The count is fixed at 2 to match the two records written next, Current then Delta;
            // Read relies on that order.
            Helper.WriteNumber(bw, Types.Length, 2);

            NumberRecord record = new NumberRecord(Current);

            record.Write(bw);
            record = new NumberRecord(Delta);
            record.Write(bw);

            Helper.WriteNumber(bw, Types.UpdateExpTime, UpdateExpTime ? 1 : 0);
            Helper.WriteNumber(bw, Types.GreaterThan0, GreaterThan0 ? 1 : 0);
            Helper.WriteString(bw, Types.Reason, Reason);
            Helper.WriteNumber(bw, Types.Age, Age);
        }
    }
}
