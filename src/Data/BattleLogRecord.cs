/*
 * Serializes one battle log entry as tagged fields through the BaseRecord hooks. WriteCore emits
 * every field with its one-byte tag from Types. ReadCore receives one tag at a time and assigns
 * only the matching field, so a tag it does not know leaves the record unchanged. Numbers come
 * back from Helper.ReadNumber as long and are narrowed by casts for the int fields.
 */
namespace DorraTec.Data
{
    public class BattleLogRecord : BaseRecord
    {
        public int Age;
        public int Times;
        public int EnemeyLevel;
        public string EnemeyName;
        public long Rewards;
        public ResourceType RewardsType;

        /// <summary>
        /// Matches the six fields written by WriteCore and the six tags in Types.
        /// </summary>
        protected override int FieldCount => 6;

        protected override void ReadCore(System.IO.BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Age:
                    // A stored value outside int range keeps only its low 32 bits under this cast.
                    this.Age = (int)Helper.ReadNumber(br);
                    break;
                case Types.Times:
                    this.Times = (int)Helper.ReadNumber(br);
                    break;
                case Types.EnemeyLevel:
                    this.EnemeyLevel = (int)Helper.ReadNumber(br);
                    break;
                case Types.EnemeyName:
                    this.EnemeyName = Helper.ReadString(br);
                    break;
                case Types.Rewards:
                    this.Rewards = Helper.ReadNumber(br);
                    break;
                case Types.RewardsType:
                    // The enum is stored as its integer value, so reordering ResourceType members
                    // changes what records written earlier mean.
                    this.RewardsType = (ResourceType)Helper.ReadNumber(br);
                    break;
            }
        }

        protected override void WriteCore(System.IO.BinaryWriter bw)
        {
            Helper.WriteNumber(bw, Types.Age, this.Age);
            Helper.WriteNumber(bw, Types.Times, this.Times);
            Helper.WriteNumber(bw, Types.EnemeyLevel, this.EnemeyLevel);
            Helper.WriteString(bw, Types.EnemeyName, this.EnemeyName);
            Helper.WriteNumber(bw, Types.Rewards, this.Rewards);
            Helper.WriteNumber(bw, Types.RewardsType, (int)this.RewardsType);
        }

        /// <summary>
        /// These bytes are the keys ReadCore switches on, so renumbering one makes data written
        /// with the old number load into a different field or none at all.
        /// </summary>
        private class Types
        {
            public const byte Age = 1;
            public const byte Times = 2;
            public const byte EnemeyLevel = 3;
            public const byte EnemeyName = 4;
            public const byte Rewards = 5;
            public const byte RewardsType = 6;
        }
    }
}
