/*
 * Wraps one client connection as a content reader: a session stream built from the host options is
 * read through a binary reader, and open, close and availability checks go straight to that
 * stream.
 */
using System;
using System.IO;

namespace App {
    class ClientSession : ContentReader {
        internal SessionStream Stream;
        internal HostOptions Owner;
        private BinaryReader reader;

        internal ClientSession( HostOptions options ) {
            Owner = options;
            Stream = new SessionStream( options );
            reader = new BinaryReader( Stream );
        }

        protected internal override IAsyncResult Open() {
            return Stream.Open();
        }

        protected internal override void Close() {
            Stream.Close();
        }

        protected internal override bool IsAvailable() {
            return Stream.IsAvailable();
        }

        /// <summary>
        /// Each call reads exactly one entry from the current position of the shared binary reader.
        /// </summary>
        internal override void ReadContent(LogEntry entry) {
            entry.Deserialize(reader);
        }
    }
}
