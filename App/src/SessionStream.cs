using System;

namespace App {
    /// <summary>
    /// The socket stream of one session a HostOptions listener accepts.
    /// </summary>
    class SessionStream : AsyncSocketStream {
        internal SessionStream(HostOptions options) : base(options) {
        }

        internal IAsyncResult Open() {
            return BeginAccept();
        }

        internal bool IsAvailable() {
            return EndAccept();
        }
    }
}
