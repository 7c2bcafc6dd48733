/*
 * Defines the value types a log entry can carry and how each turns into bytes and text. Fixed-size
 * numbers and dates use BitConverter, byte arrays are held as they are, and text types build UTF-8
 * in a MemoryStream. Each field class overrides LogEntryData's ToBytes, GetSize and SetBytes, so
 * callers can size, write and restore any of them the same way. The text types write each piece
 * followed by a separator, and ToBytes copies the buffer into a cache. After that, GetSize,
 * ToBytes and ToString read only the cache. FormatHeader writes and reads a 4-byte Int32 version.
 */
using System;
using System.Text;
using System.IO;

namespace App {
	/// <summary>
	/// Stores a double as the 8 bytes from BitConverter, in machine byte order. SetBytes reads from
	/// offset 0, so the array needs at least 8 bytes.
	/// </summary>
	internal class DoubleField: LogEntryData {
		double value;

		internal DoubleField() {}
		
		internal DoubleField(double value) { this.value = value; }

		internal override byte[] ToBytes() { return BitConverter.GetBytes(value); }

		internal override int GetSize() { return 8; }

		internal override void SetBytes(byte[] bytes) { value = BitConverter.ToDouble(bytes, 0); }

		/// <summary>
		/// ToString formats with a string from the string table, while ToNamedString and the
		/// empty-format path use the parameterless ToString, so the outputs can differ.
		/// </summary>
		public override string ToString() { return value.ToString(StringTable.ReadString(27382)); }

		/// <summary>
		/// Joins the entry message (passed through LogHelper.OrPlaceholderIfEmpty), a table string
		/// and the value.
		/// </summary>
		internal override string ToNamedString(LogEntry entry) { return LogHelper.OrPlaceholderIfEmpty(entry.message) + StringTable.ReadString(13655) + value.ToString(); }

		internal override string ToNamedText(LogEntry entry) { return ToNamedString(entry); }

		/// <summary>
		/// Null and empty formats both take the parameterless ToString.
		/// </summary>
		internal override string FormatValue(LogEntry entry, string format) {if (format == null ||
 format.Length == 0) return value.ToString(); return value.ToString(format); }
	}

	/// <summary>
	/// Float counterpart of DoubleField. GetSize returns 4 to match BitConverter.GetBytes(float).
	/// </summary>
	internal class SingleField: LogEntryData {
		float value;

		internal SingleField() {}
		
		internal SingleField(float value) { this.value = value; }

		internal override byte[] ToBytes() { return BitConverter.GetBytes(value); }

		internal override int GetSize() { return 4; }

		internal override void SetBytes(byte[] bytes) { value = BitConverter.ToSingle(bytes, 0); }

		public override string ToString() { return value.ToString(StringTable.ReadString(27382)); }

		internal override string ToNamedString(LogEntry entry) { return LogHelper.OrPlaceholderIfEmpty(entry.message) + StringTable.ReadString(13655) + value.ToString(); }

		internal override string ToNamedText(LogEntry entry) { return ToNamedString(entry); }

		internal override string FormatValue(LogEntry entry, string format) { if (string.IsNullOrEmpty(format))
 return value.ToString(); return value.ToString(format); }
	}

	/// <summary>
	/// 8-byte signed integer field. Unlike the floating-point fields, ToString takes no format
	/// string.
	/// </summary>
	internal class Int64Field: LogEntryData {
		long value;

		internal Int64Field() {}
		
		internal Int64Field(long value) { this.value = value; }

		internal override byte[] ToBytes() { return BitConverter.GetBytes(value); }

		internal override int GetSize() { return 8; }

		internal override void SetBytes(byte[] bytes) { value = BitConverter.ToInt64(bytes, 0); }

		public override string ToString() { return value.ToString(); }

		internal override string ToNamedString(LogEntry entry) { return LogHelper.OrPlaceholderIfEmpty(entry.message) + StringTable.ReadString(13655) + value.ToString(); }

		internal override string ToNamedText(LogEntry entry) { return ToNamedString(entry); }

		internal override string FormatValue(LogEntry entry, string format) {if (format == null ||
 format.Length == 0) return value.ToString(); return value.ToString(format); }
	}

	internal class UInt64Field: LogEntryData {
		ulong value;

		internal UInt64Field() {}
		
		internal UInt64Field(ulong value) { this.value = value; }

		internal override byte[] ToBytes() { return BitConverter.GetBytes(value); }

		internal override int GetSize() { return 8; }

		internal override void SetBytes(byte[] bytes) { value = BitConverter.ToUInt64(bytes, 0); }

		public override string ToString() { return value.ToString(); }

		internal override string ToNamedString(LogEntry entry) { return LogHelper.OrPlaceholderIfEmpty(entry.message) + StringTable.ReadString(13655) + value.ToString(); }

		internal override string ToNamedText(LogEntry entry) { return ToNamedString(entry); }

		internal override string FormatValue(LogEntry entry, string format) {if (format == null ||
 format.Length == 0) return value.ToString(); return value.ToString(format); }
	}

	/// <summary>
	/// 4-byte unsigned field. SetBytes needs at least 4 bytes from offset 0.
	/// </summary>
	internal class UInt32Field: LogEntryData {
		uint value;

		internal UInt32Field() {}
		
		internal UInt32Field(uint value) { this.value = value; }

		internal override byte[] ToBytes() { return BitConverter.GetBytes(value); }

		internal override int GetSize() { return 4; }

		internal override void SetBytes(byte[] bytes) { value = BitConverter.ToUInt32(bytes, 0); }

		public override string ToString() { return value.ToString(); }

		internal override string ToNamedString(LogEntry entry) { return LogHelper.OrPlaceholderIfEmpty(entry.message) + StringTable.ReadString(13655) + value.ToString(); }

		internal override string ToNamedText(LogEntry entry) { return ToNamedString(entry); }

		internal override string FormatValue(LogEntry entry, string format) {if (format == null ||
 format.Length == 0) return value.ToString(); return value.ToString(format); }
	}

	/// <summary>
	/// 2-byte unsigned field, the smallest fixed size here.
	/// </summary>
	internal class UInt16Field: LogEntryData {
		ushort value;

		internal UInt16Field() {}
		
		internal UInt16Field(ushort value) { this.value = value; }

		internal override byte[] ToBytes() { return BitConverter.GetBytes(value); }

		internal override int GetSize() { return 2; }

		internal override void SetBytes(byte[] bytes) { value = BitConverter.ToUInt16(bytes, 0); }

		public override string ToString() { return value.ToString(); }

		internal override string ToNamedString(LogEntry entry) { return LogHelper.OrPlaceholderIfEmpty(entry.message) + StringTable.ReadString(13655) + value.ToString(); }

		internal override string ToNamedText(LogEntry entry) { return ToNamedString(entry); }

		internal override string FormatValue(LogEntry entry, string format) {if (format == null ||
 format.Length == 0) return value.ToString(); return value.ToString(format); }
	}

	/// <summary>
	/// Only Ticks are written, so Kind is lost. new DateTime(long) in SetBytes gives back a value
	/// with DateTimeKind.Unspecified.
	/// </summary>
	internal class DateTimeField: LogEntryData {
		DateTime value;

		internal DateTimeField() {}
		
		internal DateTimeField(DateTime value) { this.value = value; }

		internal override byte[] ToBytes() { return BitConverter.GetBytes(value.Ticks); }

		internal override int GetSize() { return 8; }

		internal override void SetBytes(byte[] bytes) { value = new DateTime(BitConverter.ToInt64(bytes, 0)); }

		public override string ToString() { return value.ToString(); }

		internal override string ToNamedString(LogEntry entry) { return LogHelper.OrPlaceholderIfEmpty(entry.message) + StringTable.ReadString(13655) + value.ToString(); }

		internal override string ToNamedText(LogEntry entry) { return ToNamedString(entry); }

		internal override string FormatValue(LogEntry entry, string format) {if (format == null ||
 format.Length == 0) return value.ToString(); return value.ToString(format); }
	}

	/// <summary>
	/// The value may be null. GetSize then returns 0, while ToBytes returns null itself.
	/// </summary>
	internal class BytesField: LogEntryData {
		byte[] value;

		internal BytesField() {}
		
		/// <summary>
		/// MemoryStream.ToArray copies the whole contents whatever the current Position is.
		/// </summary>
		internal BytesField(MemoryStream stream) { value = stream.ToArray(); }

		/// <summary>
		/// This fills the array with the bytes from the stream's current position to its end,
		/// calling Read until it is full. The stream must support Length.
		/// </summary>
		internal BytesField(Stream stream) {
			// Takes only the rest of the stream: with Length 100 and Position 30 the array is 70
			// bytes. If Read returns 0 early, the last bytes stay zero.
			value = new byte[stream.Length - stream.Position];
			int count = 0, read;
			while (count < value.Length && (read = stream.Read(value, count, value.Length - count)) > 0)
				count += read;
		}

		internal BytesField(byte[] bytes) { SetBytes(bytes); }

		/// <summary>
		/// Shared instance holding null. The cast picks the byte[] constructor over the stream
		/// ones.
		/// </summary>
		internal static BytesField Empty = new BytesField((byte[])null);

		internal override byte[] ToBytes() { return value; }

		internal override int GetSize() { if (value != null) return value.Length; return 0; }

		internal override void SetBytes(byte[] bytes) { value = bytes; }

		/// <summary>
		/// Null gives one table string; otherwise the length is placed between two other table
		/// strings.
		/// </summary>
		public override string ToString() { if (value == null) return StringTable.ReadString(12796); return StringTable.ReadString(27385) + value.Length.ToString() + StringTable.ReadString(27402); }

		internal override string ToNamedString(LogEntry entry) { return LogHelper.OrPlaceholderIfEmpty(entry.message) + StringTable.ReadString(18418) + ToString(); }
	}

	public class TextField: LogEntryData {
		internal MemoryStream Buffer;
		internal byte[] CachedBytes;
		bool hasCachedBytes;
		/// <summary>
		/// Scratch buffer reused across appends, so short texts allocate nothing.
		/// </summary>
		internal byte[] EncodingBuffer = new byte[200];

		public TextField() {
			Buffer = new MemoryStream();
		}

		/// <summary>
		/// Written after every piece; a null text writes this separator alone.
		/// </summary>
		static byte[] separatorBytes = System.Text.Encoding.UTF8.GetBytes(LogHelper.EscapeSource);
		static byte[] emptyMarkerBytes = System.Text.Encoding.UTF8.GetBytes(StringTable.ReadString(22901));

		/// <summary>
		/// Null writes only the separator, and empty writes the empty marker plus the separator. A
		/// one-character text equal to the marker is swapped for another table string, so it is not
		/// stored as the marker. Other text has its backticks escaped, then is UTF-8 encoded and
		/// followed by the separator.
		/// </summary>
		internal void AppendText(string text) {
			if (text == null)
				Buffer.Write(separatorBytes, 0, separatorBytes.Length);
			else {
				if (text.Length == 0) {
					Buffer.Write(emptyMarkerBytes, 0, emptyMarkerBytes.Length);
					Buffer.Write(separatorBytes, 0, separatorBytes.Length);
					return;
				}
				if (text.Length == 1 && text == StringTable.ReadString(22901))
					text = StringTable.ReadString(22904);
				text = LogHelper.EscapeBackticks(text);
				int num_bytes = System.Text.Encoding.UTF8.GetByteCount(text);
				// Growth example: a 200-byte buffer and 250 needed bytes gives max(250, 400) =
				// 400; 900 needed bytes gives 900.
				if (num_bytes > EncodingBuffer.Length)
					EncodingBuffer = new byte[Math.Max(num_bytes, EncodingBuffer.Length * 2)];
				int count = System.Text.Encoding.UTF8.GetBytes(text, 0, text.Length, EncodingBuffer, 0);
				Buffer.Write(EncodingBuffer, 0, count);
				Buffer.Write(separatorBytes, 0, separatorBytes.Length);
			}
		}

		/// <summary>
		/// The first call with data copies the buffer into the cache; later appends don't show in
		/// ToBytes. An empty buffer returns EmptyBytes without caching, so appends still count
		/// afterwards.
		/// </summary>
		internal override byte[] ToBytes() { if (hasCachedBytes) return CachedBytes; if (Buffer.Position == 0L) return LogEntryData.EmptyBytes; SetBytes(Buffer.ToArray()); return CachedBytes; }

		/// <summary>
		/// Before caching, Position equals the bytes written, since Write moves it forward. After
		/// SetBytes(null) the size is 0.
		/// </summary>
		internal override int GetSize() { if (!hasCachedBytes) return (int) Buffer.Position; if (CachedBytes != null) return CachedBytes.Length; return 0; }

		internal override void SetBytes(byte[] bytes) {
			CachedBytes = bytes;
			hasCachedBytes = true;
		}

		/// <summary>
		/// Reads only the cache, so it is empty until ToBytes or SetBytes has run.
		/// </summary>
		public override string ToString() { if (CachedBytes == null) return string.Empty; return System.Text.Encoding.UTF8.GetString(CachedBytes, 0, CachedBytes.Length); }
	}

	public class PlainTextField: TextField {
		internal static PlainTextField Instance;
		/// <summary>
		/// The shared instance's cache is set to null, so its ToBytes returns null and its GetSize
		/// returns 0 whatever is appended.
		/// </summary>
		static PlainTextField() { Instance = new PlainTextField(); Instance.SetBytes(null); }
		public PlainTextField() {}

		/// <summary>
		/// Appends a string.
		/// </summary>
		/// <param name="text">String to append.</param>
		public void Append(string text) { AppendText(text); }
	}

	public class DelimitedTextField: PlainTextField {
		internal static DelimitedTextField Shared;
		static DelimitedTextField() { Shared = new DelimitedTextField(); Shared.SetBytes(null); }
		bool first = true;

		public DelimitedTextField() {}

		/// <summary>
		/// Null is ignored. From the second field on, an extra separator comes first, so "a" then
		/// "b" gives a, sep, sep, b, sep: fields are split by doubled separators.
		/// </summary>
		public void AppendField(string text) {
			if (text == null) return;
			if (!first)
				AppendText(null);
			AppendText(text);
			first = false;
		}

		/// <summary>
		/// If no field has been written yet, a table-string field goes in first. The name and value
		/// then each get one separator; a null value writes only that separator.
		/// </summary>
		public void AppendPair(string name, string value) {
			if (name == null) return;
			if (first)
				AppendField(StringTable.ReadString(15069));
			AppendText(name);
			AppendText(value);
		}

		internal override byte[] ToBytes() {
			// Closes the field list with two separators before the base class caches the buffer.
			if (!first) {
				AppendText(null);
				AppendText(null);
			}
			return base.ToBytes();
		}

		public override string ToString() { if (CachedBytes == null) return string.Empty; return System.Text.Encoding.UTF8.GetString(CachedBytes, 0, CachedBytes.Length); }
	}

	/// <summary>
	/// The constructor writes segmentSize and then enabled as the first two text pieces. Items
	/// follow, each marked by a separator.
	/// </summary>
	public class RecordField: PlainTextField {
		internal bool Enabled;

		int segmentSize;

		int count;

		internal RecordField() {}

		public RecordField(bool enabled, int segmentSize) {
			Enabled = enabled;
			this.segmentSize = segmentSize;
			AppendText(segmentSize.ToString());
			AppendText(enabled.ToString());
		}

		public void WriteItem(string item) {
			AppendText(item);
			count++;
		}

		/// <summary>
		/// Pads the current segment with empty separators: segmentSize 5 with 2 items adds 3, and a
		/// count at or above segmentSize adds none. Then count goes back to 0 for the next segment.
		/// </summary>
		public void FlushPending() { for (int ctr = count; ctr < segmentSize; ctr++) AppendText(null); count = 0; }
	}

	internal class FormatHeader {
		/// <summary>
		/// Serialized once as a 4-byte Int32 via BitConverter, in machine byte order.
		/// </summary>
		const int Version = 01;

		int version = 01;

		public FormatHeader() {}

		static byte[] versionBytes = BitConverter.GetBytes(Version);

		/// <summary>
		/// Write version to stream (ie. file)
		/// </summary>
		/// <param name="stream">The file to write to</param>
		internal void WriteVersion(Stream stream) {
			stream.Write(versionBytes, 0, versionBytes.Length);
		}

		/// <summary>
		/// Read version from stream
		/// </summary>
		/// <param name="stream">The file to read from</param>
		internal static FormatHeader ReadVersion(Stream stream) {
			// BinaryReader reads 4 bytes and throws EndOfStreamException if fewer remain. The
			// reader is not disposed, so the caller's stream stays open.
			BinaryReader br = new BinaryReader(stream);
			FormatHeader header = new FormatHeader();
			header.version = br.ReadInt32();
			return header;
		}
	}
}
