/*
 * Holds the address and port that a TCP log receiver listens on, and creates one session reader
 * for each connection it accepts. The listener is started lazily on the first CreateReader and
 * then shared by every session. StopListening stops it and drops it, so the next CreateReader
 * starts a fresh one; the accept loop calls it when it ends.
 */
using System.Net.Sockets;
using System.Net;

namespace App {
    internal class HostOptions : TcpLogReceiver {
        /// <summary>
        /// The receiver's listener, so the sessions' socket streams accept on it.
        /// </summary>
        internal TcpListener Listener {
            get { return listener; }
            set { listener = value; }
        }

        private string hostName;
        private int port;

        public HostOptions() {

        }

        public override string ToString() {
            return StringTable.ReadString(25010)
                + HostName
                + StringTable.ReadString(19561)
                + Port
                + StringTable.ReadString(25033)
                ;
        }

        public string HostName {
            set {
                hostName = value;
            }
            get {
                return hostName;
            }
        }

        public int Port {
            set {
                port = value;
            }
            get {
                return port;
            }
        }

        internal override ContentReader CreateReader() {
            if (Listener == null) {
                // HostName must be a literal IP address: IPAddress.Parse throws FormatException on
                // a DNS name, and the exception reaches the caller.
                IPAddress ipAddress = IPAddress.Parse(HostName);
                // Kept only once started, so a start that fails (a port in use) is tried again.
                TcpListener listener = new TcpListener(ipAddress, Port);
                listener.Start();
                Listener = listener;
            }
            // Each session receives this object, and through it the one shared listener.
            return new ClientSession(this);
        }


        internal void StopListening() {
            if (Listener != null) {
                Listener.Stop();
                Listener = null;
            }
        }
    }
}
