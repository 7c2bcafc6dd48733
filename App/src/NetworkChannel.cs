/*
 * Sends log entries to a TCP endpoint through a TcpTransport created with the channel. The host
 * and port can change only before the channel starts, and both are saved to and loaded from XML
 * attributes. Initialization starts the transport, each appended entry is written and flushed at
 * once, and a flush closes the connection.
 */
using System;
using System.Xml;

namespace App
{
    public class NetworkChannel : LogAppender
    {
        internal const int DefaultPort = 499;
        internal TcpTransport connection;
        internal string host;
        /// <summary>
        /// Held as an object: it starts as the integer default, but LoadFromXml stores whatever
        /// ReadAttribute returns for a string default.
        /// </summary>
        internal object _oPort = DefaultPort;



        public NetworkChannel()
            : base()
        {
            this.connection = new TcpTransport(this);
        }

        internal override string Describe()
        {
            return "TCPClient:" + this.Key + ":" + this.Value;
        }
        public string Key
        {
            get { return this.host; }
            set
            {
                // After start, the change is reported through ErrorHandler and the old host is
                // kept.
                if (this.isStarted)
                {
                    ErrorHandler.HandleError(new Exception("wrong!"));
                    return;
                }
                this.host = value;
            }
        }

        public object Value
        {
            get { return this._oPort; }
            set
            {
                if (this.isStarted)
                {
                    ErrorHandler.HandleError(new Exception("wrong!"));
                    return;
                }
                this._oPort = value;
            }
        }

        protected internal override bool OnInitialize()
        {
            // Whether the channel initializes depends on whether the transport starts.
            return this.connection.Start();
        }

        protected internal override void OnFlush()
        {
            this.connection.Close();
        }

        public override void Append(LogEntry e)
        {
            this.WriteTo(e, this.connection);
            this.connection.Flush();
        }

        public override bool CanWrite()
        {
            // Writing is allowed only when the transport has a client and that client reports it
            // is connected.
            if (this.connection.Client != null)
            {
                return this.connection.Client.Connected;
            }
            return false;
        }

        public override void SaveToXml(XmlNode node)
        {
            base.SaveToXml(node);

            LogHelper.AppendAttribute(node, "Host", this.host);
            LogHelper.AppendAttribute(node, "Port", this._oPort);

        }

        public override void LoadFromXml(XmlNode node)
        {
            // The base settings load first, then the host and port; a missing attribute keeps the
            // current value.
            base.LoadFromXml(node);

            this.host = LogHelper.ReadAttribute(node, "Host", this.host);
            this._oPort = LogHelper.ReadAttribute(node, "Port", this._oPort.ToString());
        }
    }
}
