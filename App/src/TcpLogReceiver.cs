/*
 * Supplies log content over TCP. The first reader request starts a listener on all interfaces at
 * port 943, and each request returns a new connection reader bound to this source. StopListening
 * stops and clears the listener, so a later request starts a fresh one.
 */
using System.Net.Sockets;

namespace App {
    internal class TcpLogReceiver : ContentSource {

        internal TcpListener listener;

        /// <summary>
        /// The stop event, under the name the policy connections wait on.
        /// </summary>
        internal System.Threading.ManualResetEvent canceledEvent {
            get { return stopEvent; }
        }

        public TcpLogReceiver() {
        }

        internal override ContentReader CreateReader() {
            if (listener == null) {
                listener = new TcpListener(System.Net.IPAddress.Any, 943);
                listener.Start();
            }
            return new TcpLogConnection(this);
        }

        internal void StopListening() {
            if (listener != null) {
                listener.Stop();
                listener = null;
            }
        }
    }
}
