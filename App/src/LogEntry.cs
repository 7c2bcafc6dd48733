using System;
using System.IO;
using LogicNP.CryptoLogger;

namespace App {
/// <summary>
/// The object to store information in log entries
/// </summary>
public class LogEntry {
  internal uint id;
  internal PipeFlags flags;
  internal LogEntryData logEntryValue;
  internal LogEntryType entryType;
  internal LogEntryLevel level;
  internal string message;
  internal DateTime timestamp;
  internal string source;
  internal string category;
  internal string context;
  internal int sequence;
  internal int depth;

  /// <summary>
  /// Constructs a LogEntry object.
  /// </summary>
  internal LogEntry() {
  }

  /// <summary>
  /// Constructs a LogEntry object.
  /// </summary>
  /// <param name="message">The message of this entry.</param>
  /// <param name="level">The visibility level of this entry.</param>
  /// <param name="entryType">The type of this log entry.</param>
  /// <param name="val">The value of this log entry.</param>
  internal LogEntry(string message, LogEntryLevel level, LogEntryType entryType, LogEntryData val) {
    // Entries logged without a value (messages, leave and reset markers) carry the empty value.
    this.logEntryValue = val ?? LogEntryData.Empty;
    this.entryType = entryType;
    this.level = level;
    this.message = message;
  }

  /// <summary>
  /// Relies on enum order: every LogEntryType declared between String and Bool counts as simple.
  /// </summary>
  internal bool IsSimpleType() {
    return entryType >= LogEntryType.String && entryType <= LogEntryType.Bool;
  }

  /// <summary>
  /// Returns the visibility level of this log entry.
  /// </summary>
  public LogEntryLevel Level {
    get {return this.level;}
  }

  /// <summary>
  /// Returns the message of this log entry.
  /// </summary>
  public string Message {
    get {return this.message;}
  }
  
  /// <summary>
  /// Returns the creation time of this log entry.
  /// </summary>
  public DateTime Timestamp {
    get {return this.timestamp;}
  }

  /// <summary>
  /// Returns the source associated with this log entry.
  /// </summary>
  public string Source {
    get {return this.source;}
  }

  /// <summary>
  /// Returns the category associated with this log entry.
  /// </summary>
  public string Category {
    get {return this.category;}
  }

  /// <summary>
  /// Returns the context associated with this log entry.
  /// </summary>
  public string Context {
    get {return this.context;}
  }

  /// <summary>
  /// Sequence number of this log entry.
  /// </summary>
  public int Sequence {
    get {return this.sequence;}
  }

  /// <summary>
  /// Depth of this log entry.
  /// </summary>
  public int Depth {
    get {return this.depth;}
  }

  /// <summary>
  /// Returns the type of log.
  /// </summary>
  public LogEntryType EntryType {
    get {return this.entryType;}
  }

  public override string ToString() {
    return logEntryValue.ToNamedString(this);
  }

  // The names the viewer's UI reads these fields under.
  public string SessionName { get {return source;} }
  public string AppName { get {return category;} }
  public string HostName { get {return context;} }
  public int ThreadId { get {return sequence;} }
  public int ProcessId { get {return depth;} }
  public uint Id { get {return id;} }
  public LogEntryType LogEntryType { get {return entryType;} }
  public DateTime LogicalTimeTicks { get {return timestamp;} }
  public LogEntryData Data { get {return logEntryValue;} }
  public LogEntryData StringData { get {return logEntryValue;} }
  public LogEntryData Logger { get {return logEntryValue;} }
  public LogEntryLevel GetLevel() { return level; }
  
  /// <summary>
  /// Approximate byte count: strings count two bytes per char, e.g. a 10-char message adds 20.
  /// </summary>
  internal int EstimateSize() {
    int size = logEntryValue.GetSize();
    if (!string.IsNullOrEmpty(message)) size += message.Length * 2;
    if (!string.IsNullOrEmpty(source)) size += source.Length * 2;
    if (!string.IsNullOrEmpty(category)) size += category.Length * 2;
    if (!string.IsNullOrEmpty(context)) size += context.Length * 2;
    return size;
  }
  
  /// <summary>
  /// Field order here must match Deserialize exactly, since the reader has no tags or lengths to
  /// resync on; add or move a field in both places.
  /// </summary>
  internal void Serialize(BinaryWriter writer) {
    // Flags are OR-ed into the existing field and never cleared, so a bit set by an earlier call
    // stays set.
    byte[] value = logEntryValue.ToBytes();
    if (value != null)
      flags = flags | PipeFlags.ValueNonNull;

    if (message != null)
      flags = flags | PipeFlags.TextNonNull;

    writer.Write((byte)flags);
    writer.Write((byte)level);
    writer.Write((byte)entryType);

    writer.Write(sequence);
    writer.Write(depth);
    
    // A null message writes nothing, and TextNonNull tells the reader to skip it; source, category
    // and context have no such flag, so they must not be null here.
    if (message != null)
      writer.Write(message);

    writer.Write(source);
    writer.Write(category);
    writer.Write(context);
    // Stored as raw ticks, so DateTime.Kind is not kept and reads back as Unspecified.
    writer.Write(timestamp.Ticks);

    // A non-null empty array writes a length of 0 and no bytes; the reader maps that back to
    // EmptyBytes, keeping empty distinct from null.
    if (value != null) {
      writer.Write(value.Length);
      if (value.Length > 0)
        writer.Write(value);
    }
  }

  /// <summary>
  /// Reads the layout written by Serialize in the same order; a stream from a different layout
  /// throws or yields garbage values.
  /// </summary>
  internal void Deserialize(BinaryReader reader) {
    flags = (PipeFlags)reader.ReadByte();
    level = (LogEntryLevel)reader.ReadByte();
    entryType = (LogEntryType)reader.ReadByte();

    sequence = reader.ReadInt32();
    depth = reader.ReadInt32();
    if ((flags & PipeFlags.TextNonNull) != 0)
      message = reader.ReadString();
    else
      message = null;

    source = reader.ReadString();
    category = reader.ReadString();
    context = reader.ReadString();
    timestamp = new DateTime(reader.ReadInt64());

    // Stays null when ValueNonNull is clear, and that null is passed to SetBytes.
    byte[] val = null;
    if ((flags & PipeFlags.ValueNonNull) != 0) {
      int length = reader.ReadInt32();
      if (length > 0)
        val = reader.ReadBytes(length);
      else
        val = LogEntryData.EmptyBytes;
    }

    // Each entry type maps to the data class that can decode its bytes; several types share one
    // class, e.g. Assert, Conditional, Exception and Text all use TextData.
    switch (entryType) {
      case LogEntryType.Assert:
      case LogEntryType.Conditional:
        logEntryValue = new TextData();
        break;
      case LogEntryType.Int:
        logEntryValue = new IntData();
        break;
      case LogEntryType.UInt:
        logEntryValue = new UInt32Field();
        break;
      case LogEntryType.Short:
        logEntryValue = new ShortData();
        break;
      case LogEntryType.UShort:
        logEntryValue = new UInt16Field();
        break;
      case LogEntryType.Long:
        logEntryValue = new Int64Field();
        break;
      case LogEntryType.ULong:
        logEntryValue = new UInt64Field();
        break;
      case LogEntryType.Char:
        logEntryValue = new CharData();
        break;
      case LogEntryType.Bool:
        logEntryValue = new BoolData();
        break;
      case LogEntryType.Byte:
        logEntryValue = new ByteData();
        break;
      case LogEntryType.Datetime:
        logEntryValue = new DateTimeField();
        break;
      case LogEntryType.Buffer:
        logEntryValue = new BytesField();
        break;
      case LogEntryType.Float:
        logEntryValue = new SingleField();
        break;
      case LogEntryType.Double:
        logEntryValue = new DoubleField();
        break;
      case LogEntryType.Properties:
        logEntryValue = new DelimitedTextField();
        break;
      case LogEntryType.Assigned:
        logEntryValue = new AssignedValue();
        break;
      case LogEntryType.Bitmap:
      case LogEntryType.Icon:
        logEntryValue = new BytesField();
        break;
      case LogEntryType.Exception:
        logEntryValue = new TextData();
          break;
      case LogEntryType.Separator:
        // Separator reuses a shared instance rather than a new object, so SetBytes below runs on
        // that shared value.
        logEntryValue = SeparatorData.Value;
        break;
      case LogEntryType.String:
        logEntryValue = new StringData();
        break;
      case LogEntryType.List:
        logEntryValue = new PlainTextField();
        break;
      case LogEntryType.Table:
        logEntryValue = new RecordField();
        break;
      case LogEntryType.Text:
        logEntryValue = new TextData();
        break;
      default:
        // Unknown type bytes fall back to Empty instead of failing, so newer entry types still
        // load.
        logEntryValue = LogEntryData.Empty;
        break;
    }
    logEntryValue.SetBytes(val);
  }
}
}
