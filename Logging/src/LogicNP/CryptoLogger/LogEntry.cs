/*
 * Holds one log record: header fields plus a LogEntryData payload whose class depends on the entry
 * type. WriteBinary and ReadBinary form a matched pair that writes and reads the fields in the
 * same order. A leading flags byte records whether a title and a payload follow. ReadBinary picks
 * an empty payload object from the type byte and lets it parse the stored bytes. EstimateSize
 * gives an approximate byte count, and ToString passes formatting to the payload.
 */
namespace LogicNP.CryptoLogger {
    using Logging;

    // Summary:
    //     A single entry written to the log.
    public sealed class LogEntry {
        /// <summary>
        /// Bit set of HasTitle and HasData; WriteBinary only ORs bits in, and ReadBinary replaces
        /// the whole value from the first byte.
        /// </summary>
        internal LogEntryFlags flags;
        /// <summary>
        /// The payload; for a round trip its class must match what ReadBinary chooses for
        /// entryType.
        /// </summary>
        internal LogEntryData data;

        internal LogEntryType entryType;
        internal LogEntryLevel level;

        internal string title;

        /// <summary>
        /// Stored as Ticks only, so an entry read back with ReadBinary has
        /// DateTimeKind.Unspecified.
        /// </summary>
        internal System.DateTime timeStamp;
        internal string sessionName;
        internal string appName;
        internal string hostName;
        internal int threadId;
        internal int processId;
        
        // Summary: 
        //     Used for deserialization and "new LogEntry()" constrcutors.
        internal LogEntry() { }

        /// <summary>
        /// Leaves the timestamp, names and ids at their defaults; sessionName, appName and hostName
        /// must be non-null before WriteBinary, because BinaryWriter.Write(string) throws on null.
        /// </summary>
        internal LogEntry(string title, LogEntryLevel level, LogEntryType type, LogEntryData data) {
            this.data = data;
            this.entryType = type;
            this.level = level;
            this.title = title;
        }

        // Summary:
        //     The importance value of the LogEntry.
        public LogEntryLevel Level { get { return level; } }
        // Summary:
        //     The title of the LogEntry.
        public string Title { get { return title; } }
        // Summary:
        //     The time when the LogEntry was created.
        public System.DateTime TimeStamp { get { return timeStamp; } }
        // Summary:
        //     The session assigned when the Logger was initialized. 
        public string SessionName { get { return sessionName; } }
        // Summary:
        //     The application name assigned when the Logger was initialized.
        public string AppName { get { return appName; } }
        // Summary:
        //     The machine name assigned when the Logger was initialized.
        public string HostName { get { return hostName; } }
        // Summary:
        //     The thread that logged the LogEntry.
        public int ThreadID { get { return threadId; } }
        // Summary:
        //     The process that logged the LogEntry.
        public int ProcessID { get { return processId; } }
        // Summary:
        //     Gets the value type of the LogEntry.
        public LogEntryType Type { get { return this.entryType; } }

        // Returns a string that represents the current LogEntry.
        public override string ToString() { return data.FormatNamed(this); }

        /// <summary>
        /// Payload bytes plus two bytes per UTF-16 char of each non-empty string; the ids and
        /// timestamp are not counted. Example: a 4-byte payload with title "Start" and empty names
        /// gives 4 + 5*2 = 14.
        /// </summary>
        internal int EstimateSize() {
            int size = data.ByteLength();

            if (!string.IsNullOrEmpty(title))
                size += title.Length * 2;
            if (!string.IsNullOrEmpty(sessionName))
                size += sessionName.Length * 2;
            if (!string.IsNullOrEmpty(appName))
                size += appName.Length * 2;
            if (!string.IsNullOrEmpty(hostName))
                size += hostName.Length * 2;

            return size;
        }

        internal void WriteBinary(System.IO.BinaryWriter bw) {
            // Null means no payload, and the HasData flag and length are omitted; an empty array
            // still sets HasData and writes length 0.
            byte[] bytes = data.ToBytes();

            if (bytes != null) flags |= LogEntryFlags.HasData;
            if (title != null) flags |= LogEntryFlags.HasTitle;

            // Layout: flags, level and type as single bytes, thread and process ids as Int32, an
            // optional title, three length-prefixed names, Int64 ticks, then an optional Int32
            // length and payload.
            bw.Write((byte)flags);
            bw.Write((byte)level);
            bw.Write((byte)entryType);
            bw.Write(threadId);
            bw.Write(processId);
            if (title != null) bw.Write(title);
            bw.Write(sessionName);
            bw.Write(appName);
            bw.Write(hostName);
            bw.Write(timeStamp.Ticks);
            if (bytes != null) {
                // The length is written even when zero, so ReadBinary can tell an empty payload
                // (EmptyBytes) from an absent one (null).
                bw.Write(bytes.Length);
                if (bytes.Length > 0)
                    bw.Write(bytes);
            }
        }

        internal void ReadBinary(System.IO.BinaryReader br) {
            // Each read mirrors a write in WriteBinary; reading a field out of order would
            // misalign every field after it.
            flags = (LogEntryFlags)br.ReadByte();
            level = (LogEntryLevel)br.ReadByte();
            entryType = (LogEntryType)br.ReadByte();
            this.threadId = br.ReadInt32();
            this.processId = br.ReadInt32();

            // The title is read only when HasTitle is set, matching the conditional write above.
            if ((flags & LogEntryFlags.HasTitle) != 0)
                this.title = br.ReadString();
            else
                this.title = null;
            
            sessionName = br.ReadString();
            appName = br.ReadString();
            hostName = br.ReadString();
            this.timeStamp = new System.DateTime(br.ReadInt64());

            // Stays null when HasData is clear, so FromBytes then receives null.
            byte[] bytes = null;
            if ((flags & LogEntryFlags.HasData) != 0) {
                int len = br.ReadInt32();
                if (len > 0)
                    bytes = br.ReadBytes(len);
                else
                    bytes = LogEntryData.EmptyBytes;
            } 

            // Several types share a payload class: Assert, Conditional, Exception and Text use
            // StringEntryData, and Buffer, Bitmap and Icon use BinaryEntryData.
            switch (this.entryType) {
                case LogEntryType.Assert:
                case LogEntryType.Conditional:
                    this.data = new StringEntryData();
                    break;
                case LogEntryType.Int:
                    this.data = new Int32EntryData();
                    break;
                case LogEntryType.UInt:
                    this.data = new UInt32EntryData();
                    break;
                case LogEntryType.Short:
                    this.data = new Int16EntryData();
                    break;
                case LogEntryType.UShort:
                    this.data = new UInt16EntryData();
                    break;
                case LogEntryType.Long:
                    this.data = new Int64EntryData();
                    break;
                case LogEntryType.ULong:
                    this.data = new UInt64EntryData();
                    break;
                case LogEntryType.Char:
                    this.data = new CharEntryData();
                    break;
                case LogEntryType.Bool:
                    this.data = new BoolEntryData();
                    break;
                case LogEntryType.Byte:
                    this.data = new ByteEntryData();
                    break;
                case LogEntryType.Datetime:
                    this.data = new DateTimeEntryData();
                    break;
                case LogEntryType.Buffer:
                    this.data = new BinaryEntryData();
                    break;
                case LogEntryType.Float:
                    this.data = new FloatEntryData();
                    break;
                case LogEntryType.Double:
                    this.data = new DoubleEntryData();
                    break;
                case LogEntryType.Properties:
                    this.data = new PropertiesData();
                    break;
                case LogEntryType.Assigned:
                    this.data = new BoolLabelEntryData();
                    break;
                case LogEntryType.Bitmap:
                case LogEntryType.Icon:
                    this.data = new BinaryEntryData();
                    break;
                case LogEntryType.Exception:
                    this.data = new StringEntryData();
                    break;
                case LogEntryType.Separator:
                    // Uses a shared instance instead of creating a new object.
                    this.data = EmptyEntryData.Instance;
                    break;
                case LogEntryType.String:
                    this.data = new TitledStringEntryData();
                    break;
                case LogEntryType.List:
                    this.data = new ListData();
                    break;
                case LogEntryType.Table:
                    this.data = new TableData();
                    break;
                case LogEntryType.Text:
                    this.data = new StringEntryData();
                    break;
                case LogEntryType.EnterProcess:
                case LogEntryType.LeaveProcess:
                case LogEntryType.EnterThread:
                case LogEntryType.LeaveThread:
                case LogEntryType.LoggerError:
                // Any type byte not listed above also lands here, so an unknown type does not make
                // the switch fail.
                default:
                    this.data = LogEntryData.Default;
                    break;
            }
            // Runs for every type, including the shared Separator and default instances, with null
            // when no payload was stored.
            this.data.FromBytes(bytes);
        }
    }
}
