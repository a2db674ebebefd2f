/*
 * Response message wrapping a single string, sent as one tagged string field and restored when
 * that tag is read.
 */
using System.IO;

namespace DorraTec.Data
{
    public class MessageResponseModel : DataModel
    {
        public string Message;

        /// <summary>
        /// Unlike the other constructor, this leaves Message null until Read or an assignment sets
        /// it.
        /// </summary>
        public MessageResponseModel()
        {

        }

        public MessageResponseModel(string message)
        {
            Message = message;
        }

        public override short Type => ResponseType.Message;

        private class Types
        {
            public const byte Message = 1;
        }

        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Message:
                    Message = Helper.ReadString(br);
                    break;
            }
        }
        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteString(bw, Types.Message, Message);
        }
    }
}
