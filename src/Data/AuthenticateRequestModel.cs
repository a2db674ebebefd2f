/*
 * Carries a username, password and platform string as a tagged binary request whose message id is
 * RequestType.Authenticate. Write emits all three fields, each under its tag from Types. Read is
 * handed one tag at a time and fills only the field that tag names.
 */
using System.IO;

namespace DorraTec.Data
{


    public class AuthenticateRequestModel : DataModel
    {
        /// <summary>
        /// Tag bytes on the wire; both sides must use the same values to read each other's data.
        /// </summary>
        private class Types
        {
            public const byte UserName = 1;
            public const byte Password = 2;
            public const byte Platform = 3;
        }

        public override short Type
        {
            get { return RequestType.Authenticate; }
        }

        public string UserName;
        public string Password;
        public string Platform;

        /// <summary>
        /// Starts every field as an empty string rather than null.
        /// </summary>
        public AuthenticateRequestModel() : this("", "", "")
        {
        }

        public AuthenticateRequestModel(string userName, string password, string platform)
        {
            UserName = userName;
            Password = password;
            Platform = platform;
        }
        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.UserName:
                    UserName = Helper.ReadString(br);
                    break;
                case Types.Password:
                    Password = Helper.ReadString(br);
                    break;
                case Types.Platform:
                    Platform = Helper.ReadString(br);
                    break;
            }
        }

        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteString(bw, Types.UserName, UserName);
            Helper.WriteString(bw, Types.Password, Password);
            Helper.WriteString(bw, Types.Platform, Platform);
        }
    }
}
