/*
 * Reports a DaoGuo string and a RongHeDaoGuoResult as a tagged binary response with id
 * ResponseType.RongHeDaoGuo. The public properties are plain wrappers over the fields that Read
 * and Write use, and Write always emits both fields.
 */
namespace DorraTec.Data
{
    public class DaoGuoResponseModel : DataModel
    {
        private string daoGuo;
        private RongHeDaoGuoResult rongHeDaoGuoResult;

        public override short Type
        {
            get { return ResponseType.RongHeDaoGuo; }
        }
        /// <summary>
        /// Defaults to an empty DaoGuo and a None result, so a response missing either tag reads
        /// back with those values.
        /// </summary>
        public DaoGuoResponseModel() : this(string.Empty)
        {
        }

        public DaoGuoResponseModel(string daoGuo)
        {
            this.daoGuo = daoGuo;
            rongHeDaoGuoResult = RongHeDaoGuoResult.None;
        }

        public string DaoGuo
        {
            get => daoGuo;
            set => daoGuo = value;
        }

        public RongHeDaoGuoResult RongHeDaoGuoResult
        {
            get => rongHeDaoGuoResult;
            set => rongHeDaoGuoResult = value;
        }
        
        private class Types
        {
            public const byte DaoGuo = 1;
            public const byte RongHeDaoGuoResult = 2;
        }

        protected override void Read(System.IO.BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.DaoGuo:
                    daoGuo = Helper.ReadString(br);
                    break;
                case Types.RongHeDaoGuoResult:
                    // The number read is cast to the enum as is, so both sides must share the same
                    // enum values.
                    rongHeDaoGuoResult = (RongHeDaoGuoResult)Helper.ReadNumber(br);
                    break;
            }
        }

        protected override void Write(System.IO.BinaryWriter bw)
        {
            Helper.WriteString(bw, Types.DaoGuo, daoGuo);
            Helper.WriteNumber(bw, Types.RongHeDaoGuoResult, (int)rongHeDaoGuoResult);
        }
    }
}
