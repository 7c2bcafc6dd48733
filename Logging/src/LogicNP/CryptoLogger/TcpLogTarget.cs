using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using App.Logging;

namespace LogicNP.CryptoLogger
{
    /// <summary>
    /// Sends log entries in binary form over a TCP connection to a log server.
    /// </summary>
    public sealed class TcpLogTarget : LogTarget
    {
        internal const int DefaultPort = 499;
        internal SocketStream Transport;
        internal string HostValue;
        /// <summary>
        /// Stored as object because it holds either an int or a string taken from XML settings;
        /// Connect handles both.
        /// </summary>
        internal object PortValue = DefaultPort;
        public TcpLogTarget()
        {
            // Routed through the override so the rule that this target is always asynchronous is
            // applied from the start.
            Async = true;
            Transport = new SocketStream(this);
        }
        internal override string GetDisplayName()
        {
            return StringTable.ReadString(5915) + HostName + StringTable.ReadString(5978) + Port + StringTable.ReadString(5221);
        }
        /// <summary>
        /// The host of the log server. It cannot be changed once the target has started.
        /// </summary>
        public string HostName
        {
            get
            {
                return HostValue;
            }
            set
            {
                // Changes after start are rejected because the socket was created with the old
                // endpoint; the error is reported and the old value kept.
                if (IsStarted)
                {
                    OwnerLogger.OnError(new Exception(StringTable.ReadString(6001)));
                    return;
                }
                HostValue = value;
            }
        }
        /// <summary>
        /// The port of the log server. It cannot be changed once the target has started.
        /// </summary>
        public object Port
        {
            get
            {
                return PortValue;
            }
            set
            {
                if (IsStarted)
                {
                    OwnerLogger.OnError(new Exception(StringTable.ReadString(6363)));
                    return;
                }
                PortValue = value;
            }
        }
        /// <summary>
        /// Log entries are always sent asynchronously; setting this to false reports an error.
        /// </summary>
        public override bool Async
        {
            get
            {
                return base.Async;
            }
            set
            {
                // Only true is accepted; false is reported as an error and the setting stays as it
                // was.
                if (!value)
                {
                    OwnerLogger.OnError(new Exception(StringTable.ReadString(6717)));
                    return;
                }
                base.Async = value;
            }
        }
        protected internal override bool Open()
        {
            return Transport.Connect();
        }
        protected internal override void Close()
        {
            Transport.Close();
        }
        public override void WriteLogEntry(LogEntry le)
        {
            WriteLogEntryAsBinary(le, Transport);
            // Each entry is flushed right after it is written.
            Transport.Flush();
        }
        public override bool IsOpen
        {
            get
            {
                // A closed or never-opened target has a null socket and counts as not open.
                if (Transport.ActiveSocket != null)
                    return Transport.ActiveSocket.Connected;

                return false;
            }
        }
        public override void LoadSettings(XmlNode targetNode)
        {
            base.LoadSettings(targetNode);
            // Both values are read into the fields, not through the properties, so loading
            // settings skips the IsStarted check. Attributes that are missing keep the current
            // values.
            HostValue = Logging.XmlSettings.ReadValue(targetNode, StringTable.ReadString(6828), HostValue);
            PortValue = Logging.XmlSettings.ReadValue(targetNode, StringTable.ReadString(6845), PortValue);
        }
        public override void SaveSettings(XmlNode targetNode)
        {
            base.SaveSettings(targetNode);
            Logging.XmlSettings.SetAttribute(targetNode, StringTable.ReadString(6828), HostValue);
            Logging.XmlSettings.SetAttribute(targetNode, StringTable.ReadString(6845), PortValue);
        }
    }
}
namespace App.Logging
{
    /// <summary>
    /// A wait handle with nothing else behind it; the other IAsyncResult members throw, so callers
    /// may only wait on AsyncWaitHandle.
    /// </summary>
    internal sealed class ManualAsyncResult : IAsyncResult
    {
        internal System.Threading.ManualResetEvent CompletedEvent;
        internal ManualAsyncResult()
        {
            CompletedEvent = new System.Threading.ManualResetEvent(false);
        }
        object IAsyncResult.AsyncState
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        System.Threading.WaitHandle IAsyncResult.AsyncWaitHandle
        {
            get
            {
                return CompletedEvent;
            }
        }
        bool IAsyncResult.CompletedSynchronously
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        bool IAsyncResult.IsCompleted
        {
            get
            {
                throw new NotSupportedException();
            }
        }
    }
}
namespace App.Logging
{
    /// <summary>
    /// A write-only stream that sends each Write as one TCP send and waits for it to finish.
    /// Reading and seeking are not supported.
    /// </summary>
    internal sealed class SocketStream : System.IO.Stream
    {
        internal System.Net.Sockets.Socket ActiveSocket;
        private LogicNP.CryptoLogger.TcpLogTarget target;
        private System.Net.EndPoint endPoint;
        private bool connected;
        private Exception sendError;
        internal SocketStream(LogicNP.CryptoLogger.TcpLogTarget target)
        {
            this.target = target;
        }
        private System.Threading.ManualResetEvent signal
            = new System.Threading.ManualResetEvent(false);
        internal bool Connect()
        {
            // Reusing a live socket makes Connect safe to call again when the target is reopened.
            if (ActiveSocket != null)
                if (ActiveSocket.Connected)
                    return true;

            int port = 0;
            // A port loaded from XML settings arrives as a string and may contain values that
            // ExpandPlaceHolders expands before int.Parse; a port set in code, including DefaultPort, is
            // unboxed as an int directly.
            if (target.PortValue is string)
                port = int.Parse(target.OwnerLogger.ExpandPlaceHolders(target.Port as string));
            else
                port = (int)target.PortValue;

            endPoint
                = new System.Net.DnsEndPoint(
                    target.OwnerLogger.ExpandPlaceHolders(target.HostValue),
                    port);

            ActiveSocket
                = new System.Net.Sockets.Socket(
                    System.Net.Sockets.AddressFamily.InterNetwork,
                    System.Net.Sockets.SocketType.Stream,
                    System.Net.Sockets.ProtocolType.Tcp);

            System.Net.Sockets.SocketAsyncEventArgs args
                = new System.Net.Sockets.SocketAsyncEventArgs();

            args.RemoteEndPoint = endPoint;
            args.Completed +=
                new EventHandler<System.Net.Sockets.SocketAsyncEventArgs>(OnConnectCompleted);

            // The event is reset before ConnectAsync starts so a set left over from an earlier
            // connect or send cannot release the wait early. Each instance has its own event, so
            // two targets connecting or sending at once cannot release each other.
            signal.Reset();

            if (!ActiveSocket.ConnectAsync(args))
                OnConnectCompleted(ActiveSocket, args);

            // Blocks the calling thread until OnConnectCompleted sets the event; the result is
            // read from the connected field, which that handler sets before signalling.
            // A ConnectAsync that completes synchronously raises no Completed event, so the handler
            // is then called directly.
            signal.WaitOne();

            return connected;
        }
        private void OnConnectCompleted(object sender, System.Net.Sockets.SocketAsyncEventArgs e)
        {
            try
            {
                // connected is written before the finally block sets the event, so Connect reads
                // the result of this attempt.
                connected = e.SocketError == System.Net.Sockets.SocketError.Success;
                if (e.SocketError != System.Net.Sockets.SocketError.Success)
                    if (e.ConnectByNameError != null)
                        target.OwnerLogger.OnError(e.ConnectByNameError);
                    else
                        target.OwnerLogger.OnError(new System.Net.Sockets.SocketException((int)e.SocketError));
            }
            catch (Exception ex)
            {
                target.OwnerLogger.OnError(ex);
            }
            finally
            {
                // Set in finally so the waiting Connect always wakes up, even when reporting the
                // error throws.
                signal.Set();
            }
        }
        public override void Close()
        {
            if (ActiveSocket != null)
            {
                try
                {
                    ActiveSocket.Close();
                }
                catch { }
                ActiveSocket = null;
            }
        }
        public override bool CanRead
        {
            get
            {
                return false;
            }
        }
        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }
        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Flush has nothing to do, because Write returns only after its send has completed.
        /// </summary>
        public override void Flush()
        {
        }
        public override long Length
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        public override long Position
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            throw new NotSupportedException();
        }
        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }
        public override void Write(byte[] buffer, int offset, int count)
        {
            System.Net.Sockets.SocketAsyncEventArgs socketArgs
                = new System.Net.Sockets.SocketAsyncEventArgs();

            socketArgs.SetBuffer(buffer, offset, count);
            socketArgs.UserToken = ActiveSocket;
            socketArgs.RemoteEndPoint = endPoint;
            socketArgs.Completed +=
                new EventHandler<System.Net.Sockets.SocketAsyncEventArgs>(OnSendCompleted);

            // Same reset-then-wait pattern as Connect: each write waits until OnSendCompleted
            // signals, so writes go out one at a time and in order.
            signal.Reset();
            sendError = null;

            // A send that completes synchronously raises no Completed event either, so the
            // handler is then called directly, as in Connect.
            if (!ActiveSocket.SendAsync(socketArgs))
                OnSendCompleted(ActiveSocket, socketArgs);

            signal.WaitOne();
            if (sendError != null)
                throw sendError;
        }
        private void OnSendCompleted(object sender, System.Net.Sockets.SocketAsyncEventArgs e)
        {
            try
            {
                if (e.SocketError != System.Net.Sockets.SocketError.Success)
                {
                    if (e.ConnectByNameError != null)
                        throw e.ConnectByNameError;
                    else
                        throw new System.Net.Sockets.SocketException((int)e.SocketError);
                }
            }
            catch (Exception ex)
            {
                sendError = ex;
            }
            finally
            {
                // Signals in finally so Write is released even though the block above throws on a
                // failed send; that exception is kept and thrown by Write.
                signal.Set();
            }
        }
    }
}
