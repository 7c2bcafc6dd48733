using System;
using System.Xml;

namespace App
{
    public class NetworkChannel : LogAppender
    {
        internal const int DefaultTimeout = 499;
        internal TcpTransport connection;
        internal string key;
        internal object _oPort = 499;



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
            get { return this.key; }
            set
            {
                if (this.isStarted)
                {
                    ErrorHandler.Report(new Exception("wrong!"));
                    return;
                }
                this.key = value;
            }
        }

        public object Value
        {
            get { return this._oPort; }
            set
            {
                if (this.isStarted)
                {
                    ErrorHandler.Report(new Exception("wrong!"));
                    return;
                }
                this._oPort = value;
            }
        }

        protected internal override bool OnInitialize()
        {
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
            if (this.connection.Client != null)
            {
                return this.connection.Client.Connected;
            }
            return false;
        }

        public override void SaveToXml(XmlNode node)
        {
            base.SaveToXml(node);

            XmlAttribute xmlAtt;

            xmlAtt = LogHelper.AppendAttribute(node, "Host", this.key);
            xmlAtt = LogHelper.AppendAttribute(node, "Port", this._oPort);

        }

        public override void LoadFromXml(XmlNode node)
        {
            base.LoadFromXml(node);

            this.key = LogHelper.ReadAttribute(node, "Host", this.key);
            this._oPort = LogHelper.ReadAttribute(node, "Port", this._oPort.ToString());
        }
    }
}
