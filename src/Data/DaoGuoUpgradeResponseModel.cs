/*
 * Response message carrying the outcome of one upgrade: which item, its resulting level, the
 * points consumed and a result code. Write emits the four fields as tagged numbers, each under its
 * Types tag. Read is called once per incoming tag and fills only the matching property, so tags
 * can arrive in any order and an unlisted tag reads nothing here.
 */
using System.IO;

namespace DorraTec.Data
{
    public class DaoGuoUpgradeResponseModel : DataModel
    {
        private int daoGuoId;
        private int daoGuoLevel;
        private DaoGuoUpgradeResult upgradeResult;
        private int dunWuDianConsume;

        /// <summary>
        /// The default constructor gives zeros and DaoGuoUpgradeResult.None, so any field absent
        /// from a stream keeps those values.
        /// </summary>
        public DaoGuoUpgradeResponseModel() : this(0, 0, 0, DaoGuoUpgradeResult.None)
        {
        }

        public DaoGuoUpgradeResponseModel(int daoGuoId, int daoGuoLevel, int dunWuDianConsume, DaoGuoUpgradeResult upgradeResult)
        {
            this.daoGuoId = daoGuoId;
            this.daoGuoLevel = daoGuoLevel;
            this.dunWuDianConsume = dunWuDianConsume;
            this.upgradeResult = upgradeResult;
        }

        public override short Type => ResponseType.UpgradeDaoGuo;

        public int DaoGuoId { get => daoGuoId; set => daoGuoId = value; }
        public int DaoGuoLevel { get => daoGuoLevel; set => daoGuoLevel = value; }
        public DaoGuoUpgradeResult UpgradeResult { get => upgradeResult; set => upgradeResult = value; }
        public int DunWuDianConsume { get => dunWuDianConsume; set => dunWuDianConsume = value; }

        /// <summary>
        /// Wire tags for each field; writer and reader must agree on these byte values.
        /// </summary>
        class Types
        {
            public const byte DaoGuoId = 1;
            public const byte DaoGuoLevel = 2;
            public const byte UpgradeResult = 3;
            public const byte DunWuDianConsume = 4;
            public const byte ExpConsume = 5;
        }

        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.DaoGuoId:
                    DaoGuoId = (int)Helper.ReadNumber(br);
                    break;
                case Types.DaoGuoLevel:
                    DaoGuoLevel = (int)Helper.ReadNumber(br);
                    break;
                case Types.DunWuDianConsume:
                    DunWuDianConsume = (int)Helper.ReadNumber(br);
                    break;
                case Types.UpgradeResult:
                    // The enum travels as a number and is cast through int, so a value outside the
                    // enum still becomes that raw enum value.
                    UpgradeResult = (DaoGuoUpgradeResult)(int)Helper.ReadNumber(br);
                    break;
            }
        }
        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteNumber(bw, Types.DaoGuoId, DaoGuoId);
            Helper.WriteNumber(bw, Types.DaoGuoLevel, DaoGuoLevel);
            Helper.WriteNumber(bw, Types.DunWuDianConsume, DunWuDianConsume);
            Helper.WriteNumber(bw, Types.UpgradeResult, (int)UpgradeResult);
        }
    }
}
