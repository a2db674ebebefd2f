/*
 * Two reversible byte transforms behind IEncryptor. Each returns a new array of the same length
 * and leaves its input unchanged. XorEncryptor's output is its own inverse. ShiftBytesEncryptor
 * undoes its add-then-rotate-left by rotating right and then subtracting.
 */
namespace DorraTec.Crypto
{
    /// <summary>A reversible transform of a message's bytes.</summary>
    public interface IEncryptor
    {
        byte[] Encrypt(byte[] data);
        byte[] Decrypt(byte[] data);
    }

    public class XorEncryptor : IEncryptor
    {
        private readonly int key;

        public XorEncryptor(int key)
        {
            this.key = key;
        }

        public byte[] Encrypt(byte[] data)
        {
            var output = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                // Only the low eight bits of key + i survive the byte cast. With key 4, byte 0 is
                // XORed with 4, and byte 300 is XORed with 304 & 255 = 48.
                output[i] = (byte)(data[i] ^ (key + i));
            }
            return output;
        }

        public byte[] Decrypt(byte[] data)
        {
            // XOR with the same key stream twice restores each byte, so decrypting is the same
            // operation as encrypting.
            return Encrypt(data);
        }
    }

    /// <summary>Adds an offset to each byte and turns its bits left by a count.</summary>
    public class ShiftBytesEncryptor : IEncryptor
    {
        private readonly int offset;
        private readonly int bits;

        public ShiftBytesEncryptor(int offset, int bits)
        {
            this.offset = offset;
            // Counts are reduced mod 8; for example, 9 becomes 1.
            this.bits = bits % 8;
        }

        public byte[] Encrypt(byte[] data)
        {
            var output = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                // The byte cast wraps the sum, so 250 + 20 gives 14.
                int value = (byte)(data[i] + offset);
                // Rotate left: 200 with one bit gives 400 | 1 = 401, and the byte cast leaves 145.
                output[i] = (byte)((value << bits) | (value >> (8 - bits)));
            }
            return output;
        }

        public byte[] Decrypt(byte[] data)
        {
            var output = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                int value = data[i];
                // 145 rotated right by one gives 200 once the byte cast drops the high bits, and
                // subtracting 20 restores 180.
                output[i] = (byte)(((value >> bits) | (value << (8 - bits))) - offset);
            }
            return output;
        }
    }
}
