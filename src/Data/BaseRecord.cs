/*
 * Base for binary records made of a fixed number of fields: Read loops FieldCount times, reading
 * one type byte and passing it to ReadCore, while Write leaves the whole layout to WriteCore.
 */
using System.IO;

namespace DorraTec.Data
{
    /// <summary>
    /// 自定义数据记录
    /// </summary>
    public abstract class BaseRecord
    {
        protected abstract int FieldCount { get; }
        protected abstract void WriteCore(BinaryWriter bw);
        protected abstract void ReadCore(BinaryReader br, byte type);

        /// <summary>
        /// 写入数据
        /// </summary>
        public void Write(BinaryWriter bw)
        {
            // WriteCore must put a type byte before each field, or Read will treat payload bytes
            // as type bytes.
            WriteCore(bw);
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="br"></param>
        public void Read(BinaryReader br)
        {
            for (int i = 0; i < FieldCount; i++)
            {
                byte type = br.ReadByte();
                ReadCore(br, type);
            }
        }
    }
}
