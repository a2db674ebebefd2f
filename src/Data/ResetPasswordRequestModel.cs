/*
 * Sends a username with the old and new passwords as a tagged binary request with id
 * RequestType.ResetPassword. Public properties wrap the private fields that Read and Write touch
 * directly, and the parameterless constructor starts all three as empty strings.
 */
namespace DorraTec.Data
{
    public class ResetPasswordRequestModel : DataModel
    {
        private class Types
        {
            public const byte Username = 1;
            public const byte OldPassword = 2;
            public const byte NewPassword = 3;
        }

        public ResetPasswordRequestModel() : this(string.Empty, string.Empty, string.Empty)
        {
        }

        public ResetPasswordRequestModel(string username, string oldPassword, string newPassword)
        {
            this.username = username;
            this.oldPassword = oldPassword;
            this.newPassword = newPassword;
        }

        private string username;
        private string oldPassword;
        private string newPassword;

        public string Username { get => username; set => username = value; }
        public string OldPassword { get => oldPassword; set => oldPassword = value; }
        public string NewPassword { get => newPassword; set => newPassword = value; }

        /// <summary>
        /// Shares the number 48 with ResponseType.ResetPassword, though the two lists are numbered
        /// independently.
        /// </summary>
        public override short Type => RequestType.ResetPassword;

        /// <summary>
        /// Each tag sets only its own field, so a message missing a tag leaves that field at its
        /// previous value.
        /// </summary>
        protected override void Read(System.IO.BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Username:
                    username = Helper.ReadString(br);
                    break;
                case Types.OldPassword:
                    oldPassword = Helper.ReadString(br);
                    break;
                case Types.NewPassword:
                    newPassword = Helper.ReadString(br);
                    break;
            }
        }

        protected override void Write(System.IO.BinaryWriter bw)
        {
            // All three fields are always written, in tag order, even when empty.
            Helper.WriteString(bw, Types.Username, username);
            Helper.WriteString(bw, Types.OldPassword, oldPassword);
            Helper.WriteString(bw, Types.NewPassword, newPassword);
        }
    }
}
