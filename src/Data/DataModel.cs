/*
 * Turns a model into a byte array made of a two-byte Type header followed by whatever the derived
 * Write emits. It parses such arrays back by skipping the header and passing each type-tagged
 * field to Read until the stream ends.
 */
using System.IO;

namespace DorraTec.Data
{
    /// <summary>
    /// 数据模型基类
    /// 用于数据的转换与持久化
    /// </summary>
    public abstract class DataModel
    {
        public byte[] ToBytes()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            byte[] typeBytes = System.BitConverter.GetBytes(this.Type);
            bw.Write(typeBytes);

            Write(bw);

            var array = ms.ToArray();

            // The array is copied before Close, which also closes the MemoryStream.
            bw.Close();

            return array;
        }

        public void FromBytes(byte[] bytes)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(bytes));

            // Skips the Type header that ToBytes wrote, without checking it against this
            // instance's Type.
            br.ReadBytes(2);

            while (br.BaseStream.Position != br.BaseStream.Length)
            {
                // Read must consume the whole field that follows this tag, or the next loop pass
                // reads payload as a tag.
                byte type = br.ReadByte();

                Read(br, type);
            }

            br.Close();
        }

        public abstract short Type { get; }

        protected virtual void Write(BinaryWriter bw) { }
        protected virtual void Read(BinaryReader br, byte type) { }

    }
}
