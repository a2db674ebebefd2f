/*
 * Response message carrying one info string, serialized as a single tagged string.
 */
using System.IO;

namespace DorraTec.Data
{
    public class PlayerInfoResponseModel : DataModel
    {
        public string Info;

        /// <summary>
        /// The parameterless form starts Info as an empty string.
        /// </summary>
        public PlayerInfoResponseModel() : this("")
        {

        }

        /// <summary>
        /// The parameter is named json, but the text is stored and sent as given, without parsing.
        /// </summary>
        public PlayerInfoResponseModel(string json)
        {
            Info = json;
        }

        public override short Type => ResponseType.PlayerInfo;

        private class Types
        {
            public const byte Info = 1;
        }

        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Info:
                    Info = Helper.ReadString(br);
                    break;
            }
        }
        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteString(bw, Types.Info, Info);
        }
    }
}
