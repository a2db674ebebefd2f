/*
 * Sends one player name as a tagged binary request whose id is RequestType.ShiDaoTiaoZhan; the
 * name defaults to an empty string and is always written.
 */
namespace DorraTec.Data
{
    public class TiaoZhanRequestModel : DataModel
    {
        private string playName;

        public TiaoZhanRequestModel() : this(string.Empty)
        {
        }

        public TiaoZhanRequestModel(string playName)
        {
            this.playName = playName;
        }

        public override short Type { get => RequestType.ShiDaoTiaoZhan; }
        public string PlayName { get => playName; set => playName = value; }

        private class Types
        {
            public const byte PlayName = 1;
        }

        /// <summary>
        /// Any tag other than PlayName is ignored and leaves the name as it was.
        /// </summary>
        protected override void Read(System.IO.BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.PlayName:
                    playName = Helper.ReadString(br);
                    break;
            }
        }

        protected override void Write(System.IO.BinaryWriter bw)
        {
            Helper.WriteString(bw, Types.PlayName, playName);
        }
    }
}
