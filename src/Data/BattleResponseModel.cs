/*
 * Serializes a battle outcome: type, rival, success flag, reward text, a JiFen score, member names
 * and a list of BattleRecord entries. Write emits the fields as tagged values in a fixed order,
 * and Read is called with one tag at a time. The Records tag is followed by a count and then each
 * record's own data, which Read consumes in the same step. Members travel as one semicolon-joined
 * string.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DorraTec.Data
{
    public class BattleResponseModel : DataModel
    {
        public BattleResultType BattleType;
        public string Rival;
        public bool IsScuessful;
        public List<BattleRecord> Records;
        public string Rewards = string.Empty;
        public int JiFen;
        public List<string> Members;

        private class Types
        {
            public const byte BattleType = 1;
            public const byte Rival = 2;
            public const byte IsScuessful = 3;
            public const byte Records = 4;
            public const byte Rewards = 5;
            public const byte JiFen = 6;
            public const byte Members = 7;
        }

        public override short Type
        {
            get { return ResponseType.Battle; }
        }
        public BattleResponseModel() : this(string.Empty)
        {
        }

        /// <summary>
        /// Both lists start empty, so Write can take Records.Count and join Members without null
        /// checks, and Read can append records.
        /// </summary>
        public BattleResponseModel(string rival)
        {
            Rival = rival;
            Records = new List<BattleRecord>();
            Members = new List<string>();
        }

        protected override void Read(BinaryReader br, byte type)
        {

            switch (type)
            {
                case Types.BattleType:
                    BattleType = (BattleResultType)(int)Helper.ReadNumber(br);
                    break;
                case Types.Rival:
                    Rival = Helper.ReadString(br);
                    break;
                // A member name containing ';' splits into extra entries on reading.
                case Types.Members:
                    // Empty entries are dropped, so a battle written with no members reads back
                    // with none.
                    Members = new List<string>(Helper.ReadString(br).Split(';', StringSplitOptions.RemoveEmptyEntries));
                    break;
                case Types.IsScuessful:
                    // Only 1 reads as true; Write produces 1 or 0.
                    IsScuessful = Helper.ReadNumber(br) == 1;
                    break;
                case Types.Rewards:
                    Rewards = Helper.ReadString(br);
                    break;
                case Types.JiFen:
                    JiFen = (int)Helper.ReadNumber(br);
                    break;
                // Records are appended, so reading into a model that already holds records keeps
                // the old ones ahead of the new.
                case Types.Records:
                    var count = (int)Helper.ReadNumber(br);
                    for (var i = 0; i < count; i++)
                    {
                        var record = new BattleRecord();
                        record.Read(br);
                        Records.Add(record);
                    }
                    break;
            }

        }

        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteNumber(bw, Types.BattleType, (int)BattleType);
            Helper.WriteString(bw, Types.Rival, Rival);
            Helper.WriteString(bw, Types.Members, string.Join(";", Members));
            Helper.WriteNumber(bw, Types.IsScuessful, IsScuessful ? 1 : 0);
            // Rewards is left out when empty; on reading, the field then keeps its string.Empty
            // default.
            if (!string.IsNullOrEmpty(Rewards)) Helper.WriteString(bw, Types.Rewards, Rewards);
            Helper.WriteNumber(bw, Types.JiFen, JiFen);
            // The count must come right before the records, because Read loops over exactly that
            // many BattleRecord.Read calls after it.
            Helper.WriteNumber(bw, Types.Records, Records.Count);
            for (var i = 0; i < Records.Count; i++)
            {
                Records[i].Write(bw);
            }
        }
    }


}
