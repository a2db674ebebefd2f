/*
 * Carries the outcome of an authentication and a version string as a tagged binary response with
 * id ResponseType.Authenticate. Write emits both fields, and Read sets whichever field the given
 * tag names.
 */
using System.IO;

namespace DorraTec.Data
{


    public class AuthenticateResponseModel : DataModel
    {
        private class Types
        {
            public const byte Status = 1;
            public const byte Version = 2;
        }

        public override short Type
        {
            get { return ResponseType.Authenticate; }
        }

        public AuthenticateResult Status;
        public string Version;

        /// <summary>
        /// Defaults to Failed with an empty version, so a response whose Status tag is never read
        /// stays a failure.
        /// </summary>
        public AuthenticateResponseModel() : this(AuthenticateResult.Failed)
        {
        }

        public AuthenticateResponseModel(AuthenticateResult status, string version = "")
        {
            Status = status;
            Version = version;
        }
        protected override void Read(BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Status:
                    // The number read is cast straight to AuthenticateResult, so its values must
                    // match on both sides.
                    Status = (AuthenticateResult)Helper.ReadNumber(br);
                    break;
                case Types.Version:
                    Version = Helper.ReadString(br);
                    break;
            }
        }

        protected override void Write(BinaryWriter bw)
        {
            Helper.WriteNumber(bw, Types.Status, (int)Status);
            Helper.WriteString(bw, Types.Version, Version);
        }
    }
}
