/*
 * Tests the client networking pieces on their own: ServerMessageHandler's encryptor chain and
 * dispatch, NetworkWrapper's framed reads over a stream that delivers three bytes at a time, and
 * MessageCenter's listeners. No Harness is started here. Because MessageCenter's listeners are
 * reached through static calls and are shared, each test removes the listeners it adds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using DorraTec.Client;
using DorraTec.Client.Network;
using DorraTec.Crypto;
using DorraTec.Data;
using DorraTec.Network;

namespace DorraTec.Tests
{
    public class NetworkTests
    {
        [Fact]
        public void AnEncryptedMessageReachesItsHandlerWithItsFields()
        {
            var handler = new ServerMessageHandler();
            // Encryptors are added before InitializeHandlers. Encrypt and HandleMessage use the
            // same chain, so a message encrypted here is decrypted on handling.
            handler.AddEncryptor(new XorEncryptor(4));
            handler.AddEncryptor(new ShiftBytesEncryptor(20, 1));
            handler.InitializeHandlers();
            var body = new CommonResponseModel(ResponseType.Register) { Id = (int)RegisterResult.PlayerNameExists }.ToBytes();
            var encrypted = handler.Encrypt(body);
            Assert.NotEqual(body, encrypted);

            object received = null;
            Action<object> listener = result => received = result;
            MessageCenter.AddMsgListener("Register", listener);
            // HandleMessage turns the encrypted Register response into a RegisterResult for the
            // Register listeners. The listener is removed right away so that it cannot catch later
            // messages.
            handler.HandleMessage(encrypted, null);
            MessageCenter.RemoveMsgListener("Register", listener);
            Assert.Equal(RegisterResult.PlayerNameExists, received);
        }

        /// <summary>Gives at most three bytes a read, so frames arrive split and joined.</summary>
        private class TrickleStream : MemoryStream
        {
            public TrickleStream(byte[] bytes) : base(bytes) { }

            /// <summary>
            /// Both Read overloads are capped, so the three-byte limit holds whichever overload
            /// ReadMessages calls.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 3));

            public override int Read(Span<byte> buffer) => base.Read(buffer[..Math.Min(buffer.Length, 3)]);
        }

        [Fact]
        public void WholeMessagesAreReadFromSplitAndJoinedReads()
        {
            var written = new MemoryStream();
            // Frames of 5, 1 and 300 bytes are written. Read three bytes at a time, one frame
            // spans several reads and one read can reach into the next frame.
            NetworkWrapper.WriteMessage(written, new byte[] { 1, 2, 3, 4, 5 });
            NetworkWrapper.WriteMessage(written, new byte[] { 6 });
            NetworkWrapper.WriteMessage(written, new byte[300]);
            var messages = new List<byte[]>();
            NetworkWrapper.ReadMessages(new TrickleStream(written.ToArray()), messages.Add);
            Assert.Equal(new[] { 5, 1, 300 }, messages.ConvertAll(m => m.Length));
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, messages[0]);
            Assert.Equal(new byte[] { 6 }, messages[1]);
        }

        [Fact]
        public void MessagesReachEachListenerUntilItIsRemoved()
        {
            var calls = new List<string>();
            Action<object> first = o => calls.Add("first " + o);
            Action<object> second = null;
            // second removes itself while it is being called, so it sees only message 1. first
            // keeps receiving until it is removed after message 2, which leaves message 3 with no
            // listener.
            second = o => { calls.Add("second " + o); MessageCenter.RemoveMsgListener("Test", second); };
            MessageCenter.AddMsgListener("Test", first);
            MessageCenter.AddMsgListener("Test", second);
            MessageCenter.SendMessage("Test", 1);
            MessageCenter.SendMessage("Test", 2);
            MessageCenter.RemoveMsgListener("Test", first);
            MessageCenter.SendMessage("Test", 3);
            Assert.Equal(new[] { "first 1", "second 1", "first 2" }, calls);
        }
    }
}
