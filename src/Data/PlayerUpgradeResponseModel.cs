/*
 * Response message with an upgrade result code and a level, each sent as a tagged number.
 */
using System.IO;

namespace DorraTec.Data
{
    public class PlayerUpgradeResponseModel : DataModel
    {
        /// <summary>
        /// Both fields start at zero, so Result holds the enum's zero value until set.
        /// </summary>
        public CharactorUpgradeResult Result;
        public int Level;

        public override short Type => ResponseType.UpgradePlayer;

        private class Types
        {
            public const byte Result = 1;
            public const byte Level = 2;
        }

        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Result:
                    // Result is read as a long, narrowed to int and cast to the enum, mirroring
                    // the long cast used in Write.
                    Result = (CharactorUpgradeResult)(int)Helper.ReadNumber(br);
                    break;
                case Types.Level:
                    Level = (int)Helper.ReadNumber(br);
                    break;
            }
        }
        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteNumber(bw, Types.Result, (long)Result);
            Helper.WriteNumber(bw, Types.Level, Level);
        }
    }
}
