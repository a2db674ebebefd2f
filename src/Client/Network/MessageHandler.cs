using System;
using System.Collections.Generic;
using DorraTec.Crypto;

namespace DorraTec.Network
{
    /// <summary>
    /// Encrypts outgoing message bodies with the encryptors in the order added, and decrypts an
    /// incoming one in the reverse order before handing it on by its 2-byte type.
    /// </summary>
    public abstract class MessageHandler
    {
        protected Dictionary<int, Type> ModelTypes = new Dictionary<int, Type>();
        private readonly List<IEncryptor> encryptors = new List<IEncryptor>();

        public void InitializeHandlers()
        {
            InitializeHandlersCore();
        }

        public void AddEncryptor(IEncryptor encryptor)
        {
            encryptors.Add(encryptor);
        }

        public byte[] Encrypt(byte[] data)
        {
            foreach (var encryptor in encryptors)
            {
                data = encryptor.Encrypt(data);
            }
            return data;
        }

        public void HandleMessage(byte[] data, object obj)
        {
            for (int i = encryptors.Count - 1; i >= 0; i--)
            {
                data = encryptors[i].Decrypt(data);
            }
            HandleMessageCore(BitConverter.ToInt16(data, 0), data, obj);
        }

        protected abstract void InitializeHandlersCore();

        protected abstract void HandleMessageCore(short type, byte[] bytes, object obj);
    }
}
