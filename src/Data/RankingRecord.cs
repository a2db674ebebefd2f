/*
 * Serializes one ranking entry as thirteen tagged fields of int, long and string values. WriteCore
 * writes them in tag order 1 to 13. ReadCore assigns whichever field a tag names, so a field whose
 * tag never arrives keeps its default. Age and DaoHang are kept at full long width, while the
 * other numeric fields are narrowed from the long that Helper.ReadNumber returns.
 */
namespace DorraTec.Data
{
    public class RankingRecord : BaseRecord
    {
        public int Id;
        public string Name;
        public int Level;
        public long Age;
        public int ChengHaoLocationId;
        public int ChengHaoId;
        public int DaoXin;
        public int XianYuan;
        public long DaoHang;
        public int ShiDaoJiFen;
        public string LunHui;
        public int ZhongZuId;
        public int JinDiLevel;

        /// <summary>
        /// Equals the thirteen WriteCore calls and the thirteen tags in Types.
        /// </summary>
        protected override int FieldCount => 13;

        protected override void ReadCore(System.IO.BinaryReader br, byte type)
        {
            switch (type)
            {
                case Types.Id:
                    // Casting to int keeps only the low 32 bits of a stored value outside int
                    // range, and the same holds for each other int field below.
                    this.Id = (int)Helper.ReadNumber(br);
                    break;
                case Types.Name:
                    // Name is read with ReadString, the counterpart of the WriteString call in
                    // WriteCore; the other string field is LunHui.
                    this.Name = Helper.ReadString(br);
                    break;
                case Types.Level:
                    this.Level = (int)Helper.ReadNumber(br);
                    break;
                case Types.Age:
                    // Unlike most numeric fields, Age is assigned without a cast because it is
                    // stored as long on both sides.
                    this.Age = Helper.ReadNumber(br);
                    break;
                case Types.ChengHaoLocationId:
                    this.ChengHaoLocationId = (int)Helper.ReadNumber(br);
                    break;
                case Types.ChengHaoId:
                    this.ChengHaoId = (int)Helper.ReadNumber(br);
                    break;
                case Types.DaoXin:
                    this.DaoXin = (int)Helper.ReadNumber(br);
                    break;
                case Types.XianYuan:
                    this.XianYuan = (int)Helper.ReadNumber(br);
                    break;
                case Types.DaoHang:
                    // DaoHang is the other long field, so it is also read without narrowing.
                    this.DaoHang = Helper.ReadNumber(br);
                    break;
                case Types.ShiDaoJiFen:
                    this.ShiDaoJiFen = (int)Helper.ReadNumber(br);
                    break;
                case Types.LunHui:
                    this.LunHui = Helper.ReadString(br);
                    break;
                case Types.ZhongZuId:
                    this.ZhongZuId = (int)Helper.ReadNumber(br);
                    break;
                case Types.JinDiLevel:
                    this.JinDiLevel = (int)Helper.ReadNumber(br);
                    break;
            }
        }

        protected override void WriteCore(System.IO.BinaryWriter bw)
        {
            Helper.WriteNumber(bw, Types.Id, this.Id);
            // Strings go through WriteString and numbers through WriteNumber, and each tag must be
            // read back with the matching Read method.
            Helper.WriteString(bw, Types.Name, this.Name);
            Helper.WriteNumber(bw, Types.Level, this.Level);
            // Age is written as a long with no cast, which matches the uncast read.
            Helper.WriteNumber(bw, Types.Age, this.Age);
            Helper.WriteNumber(bw, Types.ChengHaoLocationId, this.ChengHaoLocationId);
            Helper.WriteNumber(bw, Types.ChengHaoId, this.ChengHaoId);
            Helper.WriteNumber(bw, Types.DaoXin, this.DaoXin);
            Helper.WriteNumber(bw, Types.XianYuan, this.XianYuan);
            Helper.WriteNumber(bw, Types.DaoHang, this.DaoHang);
            Helper.WriteNumber(bw, Types.ShiDaoJiFen, this.ShiDaoJiFen);
            Helper.WriteString(bw, Types.LunHui, this.LunHui);
            Helper.WriteNumber(bw, Types.ZhongZuId, this.ZhongZuId);
            Helper.WriteNumber(bw, Types.JinDiLevel, this.JinDiLevel);
        }

        /// <summary>
        /// These bytes are what ReadCore matches on. Renumbering one sends stored data to a
        /// different field, and changing a field's type here would need the read and write calls
        /// changed together.
        /// </summary>
        private class Types
        {
            public const byte Id = 1;
            public const byte Name = 2;
            public const byte Level = 3;
            public const byte Age = 4;
            public const byte ChengHaoLocationId = 5;
            public const byte ChengHaoId = 6;
            public const byte DaoXin = 7;
            public const byte XianYuan = 8;
            public const byte DaoHang = 9;
            public const byte ShiDaoJiFen = 10;
            public const byte LunHui = 11;
            public const byte ZhongZuId = 12;
            public const byte JinDiLevel = 13;
        }
    }
}
