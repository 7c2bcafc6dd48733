using System;
using System.Text;

namespace App {
	/// <summary>
	/// The value carried by a log entry. The base holds no value, so an entry of this kind shows
	/// only its message.
	/// </summary>
	public class LogEntryData {
		/// <summary>
		/// Shared zero-length array, so empty values are told apart from null without allocating.
		/// </summary>
		internal static byte[] EmptyBytes = new byte[0];
		internal static LogEntryData Empty = new LogEntryData();

		internal virtual byte[] ToBytes() { return null; }

		internal virtual int GetSize() { return 0; }

		internal virtual void SetBytes(byte[] bytes) { }

		internal virtual string ToNamedString(LogEntry entry) { return entry.message; }

		internal virtual string ToNamedText(LogEntry entry) { return entry.message; }

		internal virtual string FormatValue(LogEntry entry, string format) { return string.Empty; }

		// Read by the entry viewers.
		public byte[] GetBytes() { return ToBytes(); }

		public byte[] GetImage() { return ToBytes(); }

		public virtual string ToString(LogEntry entry) { return ToNamedString(entry); }
	}

	internal sealed class SeparatorData : LogEntryData {
		SeparatorData() {}

		internal static SeparatorData Value = new SeparatorData();
		internal static SeparatorData Instance = Value;

		public override string ToString() { return string.Empty; }

		internal override string ToNamedText(LogEntry entry) { return string.Empty; }
	}

	/// <summary>
	/// Null and empty text give distinct bytes (null and EmptyBytes), so SetBytes restores each.
	/// </summary>
	internal class TextData : LogEntryData {
		internal string Text;

		internal TextData() {}

		internal TextData(string text) { Text = text; }

		internal override byte[] ToBytes() { if (Text == null) return null; if (Text.Length == 0) return LogEntryData.EmptyBytes; return Encoding.UTF8.GetBytes(Text); }

		internal override int GetSize() { if (Text == null) return 0; return Text.Length * 2; }

		internal override void SetBytes(byte[] bytes) { if (bytes == null) Text = null; else if (bytes.Length == 0) Text = string.Empty; else Text = Encoding.UTF8.GetString(bytes); }

		public override string ToString() { return Text; }

		internal override string ToNamedText(LogEntry entry) { return Text; }

		internal override string FormatValue(LogEntry entry, string format) { return Text; }

		public override string ToString(LogEntry entry) { return Text; }
	}

	internal sealed class StringData : TextData {
		internal StringData() {}

		internal StringData(string text) : base(text) {}

		internal override string ToNamedString(LogEntry entry) { return LogHelper.OrPlaceholderIfEmpty(entry.message) + StringTable.ReadString(13655) + Text; }
	}

	internal sealed class IntData : LogEntryData {
		int value;

		internal IntData() {}

		internal IntData(int value) { this.value = value; }

		internal override byte[] ToBytes() { return BitConverter.GetBytes(value); }

		internal override int GetSize() { return 4; }

		internal override void SetBytes(byte[] bytes) { value = BitConverter.ToInt32(bytes, 0); }

		public override string ToString() { return value.ToString(); }

		internal override string ToNamedString(LogEntry entry) { return LogHelper.OrPlaceholderIfEmpty(entry.message) + StringTable.ReadString(13655) + value.ToString(); }

		internal override string ToNamedText(LogEntry entry) { return ToNamedString(entry); }

		internal override string FormatValue(LogEntry entry, string format) { if (string.IsNullOrEmpty(format)) return value.ToString(); return value.ToString(format); }
	}

	internal sealed class ShortData : LogEntryData {
		short value;

		internal ShortData() {}

		internal ShortData(short value) { this.value = value; }

		internal override byte[] ToBytes() { return BitConverter.GetBytes(value); }

		internal override int GetSize() { return 2; }

		internal override void SetBytes(byte[] bytes) { value = BitConverter.ToInt16(bytes, 0); }

		public override string ToString() { return value.ToString(); }

		internal override string ToNamedString(LogEntry entry) { return LogHelper.OrPlaceholderIfEmpty(entry.message) + StringTable.ReadString(13655) + value.ToString(); }

		internal override string ToNamedText(LogEntry entry) { return ToNamedString(entry); }

		internal override string FormatValue(LogEntry entry, string format) { if (string.IsNullOrEmpty(format)) return value.ToString(); return value.ToString(format); }
	}

	internal sealed class ByteData : LogEntryData {
		byte value;

		internal ByteData() {}

		internal ByteData(byte value) { this.value = value; }

		internal override byte[] ToBytes() { return new byte[] { value }; }

		internal override int GetSize() { return 1; }

		internal override void SetBytes(byte[] bytes) { value = bytes[0]; }

		public override string ToString() { return value.ToString(); }

		internal override string ToNamedString(LogEntry entry) { return LogHelper.OrPlaceholderIfEmpty(entry.message) + StringTable.ReadString(13655) + value.ToString(); }

		internal override string ToNamedText(LogEntry entry) { return ToNamedString(entry); }

		internal override string FormatValue(LogEntry entry, string format) { if (string.IsNullOrEmpty(format)) return value.ToString(); return value.ToString(format); }
	}

	/// <summary>
	/// The format is ignored, as a char takes none.
	/// </summary>
	internal sealed class CharData : LogEntryData {
		char value;

		internal CharData() {}

		internal CharData(char value) { this.value = value; }

		internal override byte[] ToBytes() { return BitConverter.GetBytes(value); }

		internal override int GetSize() { return 2; }

		internal override void SetBytes(byte[] bytes) { value = BitConverter.ToChar(bytes, 0); }

		public override string ToString() { return value.ToString(); }

		internal override string ToNamedString(LogEntry entry) { return LogHelper.OrPlaceholderIfEmpty(entry.message) + StringTable.ReadString(13655) + value; }

		internal override string ToNamedText(LogEntry entry) { return ToNamedString(entry); }

		internal override string FormatValue(LogEntry entry, string format) { return value.ToString(); }
	}

	/// <summary>
	/// Stored as one byte; any nonzero byte reads back as true. The format is ignored.
	/// </summary>
	internal class BoolData : LogEntryData {
		internal bool Value;

		internal BoolData() {}

		internal BoolData(bool value) { Value = value; }

		internal override byte[] ToBytes() { return BitConverter.GetBytes(Value); }

		internal override int GetSize() { return 1; }

		internal override void SetBytes(byte[] bytes) { Value = BitConverter.ToBoolean(bytes, 0); }

		public override string ToString() { return Value.ToString(); }

		internal override string ToNamedString(LogEntry entry) { return LogHelper.OrPlaceholderIfEmpty(entry.message) + StringTable.ReadString(13655) + Value; }

		internal override string ToNamedText(LogEntry entry) { return ToNamedString(entry); }

		internal override string FormatValue(LogEntry entry, string format) { return Value.ToString(); }
	}

	/// <summary>
	/// The value of an Assigned entry: whether the object was non-null. Stored and shown like
	/// BoolData.
	/// </summary>
	internal sealed class AssignedValue : BoolData {
	}
}
