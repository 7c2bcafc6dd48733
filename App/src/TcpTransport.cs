using System;
using System.IO;
using System.Net.Sockets;

namespace App
{
    /// <summary>
    /// The connection a NetworkChannel writes its entries through: a TCP client to the host and
    /// port the channel names. Writes are sent at once, so Flush has nothing to do.
    /// </summary>
    internal sealed class TcpTransport : WriteOnlyStream
    {
        internal Socket Client;
        private NetworkChannel channel;

        internal TcpTransport(NetworkChannel channel)
        {
            this.channel = channel;
        }

        /// <summary>
        /// Keeps a live connection. A port read from a setup file is a string and may hold
        /// variables; a port set in code is an int.
        /// </summary>
        internal bool Start()
        {
            if (Client != null && Client.Connected)
                return true;

            LogManager manager = channel.ErrorHandler;
            int port = channel.Value is string ? int.Parse(manager.ExpandVariables((string)channel.Value)) : (int)channel.Value;
            Client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            Client.Connect(manager.ExpandVariables(channel.Key), port);
            return true;
        }

        public override void Close()
        {
            if (Client != null)
            {
                Client.Close();
                Client = null;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            Client.Send(buffer, offset, count, SocketFlags.None);
        }
    }
}
