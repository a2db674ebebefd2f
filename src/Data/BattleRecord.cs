/*
 * Serializes a single battle action (attacker, defender, damage, damage type and a kill value)
 * with the same tagged-field scheme as the other BaseRecord types. ToLogs also flattens the action
 * into a plain int array.
 */
namespace DorraTec.Data
{
    public class BattleRecord : BaseRecord
    {
        public int AttackerId;
        public int DefenderId;
        public int Damage;
        public DamageType DamageType;
        public int Killed;

        /// <summary>
        /// Five fields, matching the five WriteCore calls and the five tags.
        /// </summary>
        protected override int FieldCount => 5;

        protected override void ReadCore(System.IO.BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.AttackerId:
                    this.AttackerId = (int)Helper.ReadNumber(br);
                    break;
                case Types.DefenderId:
                    this.DefenderId = (int)Helper.ReadNumber(br);
                    break;
                case Types.Damage:
                    this.Damage = (int)Helper.ReadNumber(br);
                    break;
                case Types.DamageType:
                    // DamageType travels as its integer value, both here and in WriteCore.
                    this.DamageType = (DamageType)Helper.ReadNumber(br);
                    break;
                case Types.Killed:
                    this.Killed = (int)Helper.ReadNumber(br);
                    break;
            }
        }

        protected override void WriteCore(System.IO.BinaryWriter bw)
        {
            Helper.WriteNumber(bw, Types.AttackerId, this.AttackerId);
            Helper.WriteNumber(bw, Types.DefenderId, this.DefenderId);
            Helper.WriteNumber(bw, Types.Damage, this.Damage);
            Helper.WriteNumber(bw, Types.DamageType, (int)this.DamageType);
            Helper.WriteNumber(bw, Types.Killed, this.Killed);
        }

        /// <summary>
        /// Position is the only thing that identifies a field in the array: AttackerId, DefenderId,
        /// Damage, DamageType as int, then Killed.
        /// </summary>
        public int[] ToLogs()
        {
            return new int[] { this.AttackerId, this.DefenderId, this.Damage, (int)this.DamageType, this.Killed };
        }

        private class Types
        {
            public const byte AttackerId = 1;
            public const byte DefenderId = 2;
            public const byte Damage = 3;
            public const byte DamageType = 4;
            public const byte Killed = 5;
        }
    }
}
