/*
 * Init first drops any current connection, then connects synchronously. It starts a background
 * thread that hands each received body to onProcessed. When reading stops, the thread raises
 * onError and onTimeout only if its connection is still the current one. Disconnect clears the
 * shared client field before closing the socket, and that is how an old reader thread learns it
 * was replaced and stays silent. All callbacks run on the reader thread. ReadMessages and
 * WriteMessage work on any stream, so the same framing can be reused.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using DorraTec.Client;

namespace DorraTec.Network
{
    /// <summary>
    /// The TCP connection to the game server at AppSetting's Host and Port. Each message on the
    /// socket is a 4-byte little-endian length followed by the encrypted body.
    /// </summary>
    public static class NetworkWrapper
    {
        private static TcpClient client;
        private static readonly object locker = new object();

        public static bool Connected => client != null && client.Connected;

        public static void Init(Action<object> onTimeout, Action<object> onError, Action<object> onProcessed, MessageHandler handler)
        {
            // The old connection is closed first. Its reader thread then sees client != its own
            // tcpClient and raises nothing.
            Disconnect(false);
            var tcpClient = new TcpClient();
            tcpClient.Connect(Game.AppSetting.Host, Game.AppSetting.Port);
            // client is set only after Connect succeeds; a failed connect throws out of Init.
            client = tcpClient;
            var stream = tcpClient.GetStream();
            new Thread(() =>
            {
                try
                {
                    ReadMessages(stream, data => onProcessed(new SocketEventArgs { Data = data }));
                }
                catch (Exception e)
                {
                    if (client == tcpClient) onError(new SocketEventArgs { Exception = e });
                }
                // This runs after the catch as well, so a read error raises onError and then
                // onTimeout. A clean end of the stream raises only onTimeout.
                if (client == tcpClient) onTimeout(new SocketEventArgs());
            }) { IsBackground = true }.Start();
        }

        /// <summary>Hands on each whole message read from the stream, until the stream ends.</summary>
        public static void ReadMessages(Stream stream, Action<byte[]> onMessage)
        {
            var header = new byte[4];
            // With throwOnEndOfStream false, a stream that ends before or partway through a header
            // returns fewer than 4 bytes, and the loop ends quietly.
            while (stream.ReadAtLeast(header, 4, false) == 4)
            {
                // BitConverter uses the machine's byte order. A header of 05 00 00 00 gives a
                // 5-byte body, and a length of 0 still delivers an empty body.
                var body = new byte[BitConverter.ToInt32(header, 0)];
                // A stream that ends inside a body throws here, which sends the reader thread to
                // onError.
                stream.ReadExactly(body);
                onMessage(body);
            }
        }

        public static void WriteMessage(Stream stream, byte[] data)
        {
            // The header and body are copied into one buffer so the frame goes out in a single
            // Write.
            var frame = new byte[data.Length + 4];
            BitConverter.GetBytes(data.Length).CopyTo(frame, 0);
            data.CopyTo(frame, 4);
            // The lock is on the stream, so writers sharing a stream can't interleave their
            // frames.
            lock (stream)
            {
                stream.Write(frame, 0, frame.Length);
            }
        }

        public static void Send(byte[] data)
        {
            // Always writes to whichever client is current at the time of the call.
            WriteMessage(client.GetStream(), data);
        }

        public static void Disconnect(bool reuseSocket)
        {
            // Clearing and closing happen under one lock, so each connection is closed once.
            lock (locker)
            {
                var closing = client;
                client = null;
                closing?.Close();
            }
        }

        public static void Dispose()
        {
            Disconnect(false);
        }
    }
}
