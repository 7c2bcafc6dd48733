using System;
using System.IO;

namespace App
{
    /// <summary>
    /// The named pipe the viewer serves: its full name is built from Server and the pipe name set
    /// through SetPipeName.
    /// </summary>
    class ServerOptions : ContentSource
    {
        internal string Server;
        string pipeName;

        public ServerOptions()
        {
        }

        internal void SetPipeName(string pipeName)
        {
            this.pipeName = pipeName;
        }

        internal string GetPipeName()
        {
            return pipeName;
        }

        /// <summary>
        /// Each call makes a new pipe instance; its reader runs on its own thread once connected.
        /// </summary>
        internal ContentReader CreateProcessingThreadStream()
        {
            return new PipeSession(this);
        }

        public override string ToString()
        {
            return Server + pipeName;
        }
    }

    /// <summary>
    /// Reads the entries a client writes into one pipe instance, one per ReadContent call.
    /// </summary>
    class PipeSession : ContentReader
    {
        OverlappedReadStream stream;
        BinaryReader reader;

        internal PipeSession(ServerOptions options)
        {
            stream = new OverlappedReadStream(options);
            reader = new BinaryReader(stream);
        }

        protected internal override IAsyncResult Open()
        {
            return stream.StartOverlappedRead();
        }

        protected internal override void Close()
        {
            stream.Close();
        }

        /// <summary>
        /// The pipe is ready once its connect has been signalled.
        /// </summary>
        protected internal override bool IsAvailable()
        {
            return true;
        }

        internal override void ReadContent(LogEntry entry)
        {
            entry.Deserialize(reader);
        }
    }
}
