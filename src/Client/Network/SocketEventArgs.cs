/*
 * Payload for socket callbacks: Data holds a received body, and Exception holds a read failure.
 */
using System;

namespace DorraTec.Network
{
    public class SocketEventArgs
    {
        public byte[] Data;
        public Exception Exception;
    }
}
