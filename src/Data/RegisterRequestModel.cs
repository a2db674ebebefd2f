/*
 * Sends a new account's username, password, name and numeric gender as a tagged binary request
 * with id RequestType.Register. Write emits all four fields in tag order, and Read sets the one
 * field named by each tag it is given.
 */
using System.IO;

namespace DorraTec.Data
{


    public class RegisterRequestModel : DataModel
    {
        private class Types
        {
            public const byte UserName = 1;
            public const byte Password = 2;
            public const byte Name = 3;
            public const byte Gender = 4;
        }

        public override short Type
        {
            get { return RequestType.Register; }
        }

        public string UserName;
        public string Password;
        public string Name;
        public int Gender;


        /// <summary>
        /// Unlike the other constructor, leaves the strings null and Gender 0.
        /// </summary>
        public RegisterRequestModel()
        {

        }
        public RegisterRequestModel(string userName, string password, string name, int gender)
        {
            UserName = userName;
            Password = password;
            Name = name;
            Gender = gender;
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
                case Types.Name:
                    Name = Helper.ReadString(br);
                    break;
                case Types.Gender:
                    // Gender travels as a number and is cast to int on reading.
                    Gender = (int)Helper.ReadNumber(br);
                    break;
            }
        }

        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteString(bw, Types.UserName, UserName);
            Helper.WriteString(bw, Types.Password, Password);
            Helper.WriteString(bw, Types.Name, Name);
            // Gender is always written, so a receiver cannot tell 0 from an unset value.
            Helper.WriteNumber(bw, Types.Gender, Gender);
        }
    }
}
