/*
 * Sends a username and a new DaoHao as a tagged binary request with id RequestType.ChangeDaoHao.
 * The properties wrap the private fields that Read and Write use directly, and both fields default
 * to empty strings.
 */
namespace DorraTec.Data
{
    public class ChangeDaoHaoRequestModel : DataModel
    {
        private class Types
        {
            public const byte Username = 1;
            public const byte NewDaoHao = 2;
        }

        public override short Type { get => RequestType.ChangeDaoHao; }

        private string username;
        private string newDaoHao;

        public ChangeDaoHaoRequestModel() : this(string.Empty, string.Empty)
        {
        }

        public ChangeDaoHaoRequestModel(string username, string newDaoHao)
        {
            this.username = username;
            this.newDaoHao = newDaoHao;
        }

        public string Username { get => username; set => username = value; }
        public string NewDaoHao { get => newDaoHao; set => newDaoHao = value; }

        /// <summary>
        /// Tags other than the two in Types fall through the switch and leave the fields unchanged.
        /// </summary>
        protected override void Read(System.IO.BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Username:
                    username = Helper.ReadString(br);
                    break;
                case Types.NewDaoHao:
                    newDaoHao = Helper.ReadString(br);
                    break;
            }
        }

        protected override void Write(System.IO.BinaryWriter bw)
        {
            // Both fields are always written, even when empty.
            Helper.WriteString(bw, Types.Username, username);
            Helper.WriteString(bw, Types.NewDaoHao, newDaoHao);
        }
    }
}
