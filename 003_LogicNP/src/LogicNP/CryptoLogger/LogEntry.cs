using System;
using System.IO;
using App.Logging;

namespace LogicNP.CryptoLogger {
	/// <summary>
	/// LogEntry describes the data associated with a log entry.
	/// </summary>
	public sealed class LogEntry {
		internal LogEntryFlags flags;
		internal LogEntryData data;
		internal LogEntryType entryType;
		internal LogEntryLevel level;
		internal string title;
		internal DateTime timeStamp;
		internal string sessionName;
		internal string appName;
		internal string hostName;
		internal int threadId;
		internal int processId;

		internal LogEntry() {
		}

		/// <summary>
		/// Internal constructor.
		/// </summary>
		/// <param name="title">Title string.</param>
		/// <param name="entryLevel">Log level.</param>
		/// <param name="entryType">LogEntry type.</param>
		/// <param name="data">LogEntryData.</param>
		internal LogEntry (string title, LogEntryLevel entryLevel, LogEntryType entryType, LogEntryData data) {
			this.data = data;
			this.entryType = entryType;
			this.level = entryLevel;
			this.title = title;
		}

		/// <summary>
		/// Gets a level that was used for logging this LogEntry.
		/// </summary>
		public LogEntryLevel Level {
			get { return level; }
		}

		/// <summary>
		/// Gets the title of this LogEntry, as passed to Log Write method.
		/// </summary>
		public string Title {
			get { return title; }
		}

		/// <summary>
		/// Gets the this LogEntry creation timestamp.
		/// </summary>
		public DateTime TimeStamp {
			get { return timeStamp; }
		}

		/// <summary>
		/// Gets the name of the User Session in which this LogEntry was created.
		/// </summary>
		public string SessionName {
			get { return sessionName; }
		}

		/// <summary>
		/// Gets the name of the Application in which this LogEntry was created.
		/// </summary>
		public string AppName {
			get { return appName; }
		}

		/// <summary>
		/// Gets the name of the Machine in which this LogEntry was created.
		/// </summary>
		public string HostName {
			get { return hostName; }
		}

		/// <summary>
		/// Gets the ID of the Thread in which this LogEntry was created.
		/// </summary>
		public int ThreadID {
			get { return threadId; }
		}

		/// <summary>
		/// Gets the ID of the Process in which this LogEntry was created.
		/// </summary>
		public int ProcessID {
			get { return processId; }
		}

		/// <summary>
		/// Gets the type of this LogEntry. See LogEntryType for more information.
		/// </summary>
		public LogEntryType Type {
			get { return entryType; }
		}

		/// <summary>
		/// Returns a string representation of this object.
		/// </summary>
		/// <returns>String.</returns>
		public override string ToString() {
			return data.ToDisplayString (this);
		}

		/// <summary>
		/// This gives an approximate byte size: the data size plus two bytes per character of each
		/// non-empty string.
		/// </summary>
		internal int GetSize() {
			int size = data.GetSize();
			if (title != null && title.Length > 0)
				size += title.Length * sizeof(char);
			if (sessionName != null && sessionName.Length > 0)
				size += sessionName.Length * sizeof(char);
			if (appName != null && appName.Length > 0)
				size += appName.Length * sizeof(char);
			if (hostName != null && hostName.Length > 0)
				size += hostName.Length * sizeof(char);
			if (sessionName != null && sessionName.Length > 0)
				size += sessionName.Length * sizeof(char);
			return size;
		}

		/// <summary>
		/// The field order here must match Load exactly. The layout is: flags, level, type, thread
		/// id, process id, optional title, session, app, host, ticks, then optional length-prefixed
		/// data.
		/// </summary>
		internal void Save(BinaryWriter bw) {
			Byte[] data = this.data.ToByteArray ();

			if (data != null)
				flags |= LogEntryFlags.DataPresent;
			
			bool hasTitle = title != null;
			if (hasTitle)
				flags |= LogEntryFlags.TitlePresent;

			// Flags, level and type are each truncated to one byte, so their values must fit in 0
			// to 255.
			bw.Write ((byte)flags);
			bw.Write ((byte)level);
			bw.Write ((byte)entryType);
			bw.Write (this.threadId);
			bw.Write (this.processId);

			// The title is written only when TitlePresent is set, which lets Load return null
			// rather than an empty string.
			if (hasTitle)
				bw.Write (title);

			bw.Write (this.sessionName);
			bw.Write (this.appName);
			bw.Write (this.hostName);
			bw.Write (this.timeStamp.Ticks);

			// A zero length is still written, so Load can tell empty data (EmptyBytes) apart from
			// absent data (null).
			if (data != null) {
				bw.Write (data.Length);
				if (data.Length > 0)
					bw.Write (data);
			}
		}

		/// <summary>
		/// The flags byte read here decides which of the optional fields follow.
		/// </summary>
		internal void Load(BinaryReader br) {
			flags = (LogEntryFlags)br.ReadByte ();
			level = (LogEntryLevel)br.ReadByte ();
			entryType = (LogEntryType)br.ReadByte ();

			this.threadId = br.ReadInt32 ();
			this.processId = br.ReadInt32 ();

			if ((flags & LogEntryFlags.TitlePresent) != 0)
				title = br.ReadString ();
			else
				title = null;

			this.sessionName = br.ReadString ();
			this.appName = br.ReadString ();
			this.hostName = br.ReadString ();
			this.timeStamp = new DateTime (br.ReadInt64 ());

			Byte[] data = null;

			// For example, a count of 0 becomes EmptyBytes, while a missing DataPresent flag
			// leaves data null.
			if ((flags & LogEntryFlags.DataPresent) != 0) {
				int count = br.ReadInt32 ();
				if (count > 0)
					data = br.ReadBytes (count);
				else
					data = LogEntryData.EmptyBytes;
			}

			// The data object is rebuilt from the entry type alone. Types that share a payload
			// shape share a class, such as Bitmap and Icon both using BufferData.
			switch (entryType) {
			case LogEntryType.Assert:
			case LogEntryType.Conditional:
				this.data = new MessageData();
				break;
			case LogEntryType.Int:
				this.data = new IntData();
				break;
			case LogEntryType.UInt:
				this.data = new UIntData();
				break;
			case LogEntryType.Short:
				this.data = new ShortData();
				break;
			case LogEntryType.UShort:
				this.data = new UShortData();
				break;
			case LogEntryType.Long:
				this.data = new LongData();
				break;
			case LogEntryType.ULong:
				this.data = new ULongData();
				break;
			case LogEntryType.Char:
				this.data = new CharData();
				break;
			case LogEntryType.Bool:
				this.data = new BoolData();
				break;
			case LogEntryType.Byte:
				this.data = new ByteData();
				break;
			case LogEntryType.Datetime:
				this.data = new DateTimeData();
				break;
			case LogEntryType.Buffer:
				this.data = new BufferData();
				break;
			case LogEntryType.Float:
				this.data = new FloatData();
				break;
			case LogEntryType.Double:
				this.data = new DoubleData();
				break;
			case LogEntryType.Properties:
				this.data = new PropertiesData();
				break;
			case LogEntryType.Assigned:
				this.data = new AssignedData();
				break;
			case LogEntryType.Bitmap:
			case LogEntryType.Icon:
				this.data = new BufferData();
				break;
			case LogEntryType.Exception:
				this.data = new MessageData();
				break;
			case LogEntryType.Separator:
				// The shared Value instance is reused rather than a new object being created.
				this.data = SeparatorData.Value;
				break;
			case LogEntryType.String:
				this.data = new StringData();
				break;
			case LogEntryType.List:
				this.data = new ListData();
				break;
			case LogEntryType.Table:
				this.data = new TableData();
				break;
			case LogEntryType.Text:
				this.data = new MessageData();
				break;
			default:
                // An unknown type byte falls back to the shared Empty data instead of failing the
                // load.
                this.data = LogEntryData.Empty;
				break;
			}

			// This may receive null when no data was saved.
			this.data.FromByteArray (data);
		}
	}
}
