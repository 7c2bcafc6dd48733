/*
 * Typed payloads attached to a log entry can turn themselves into bytes, report a byte count,
 * rebuild themselves from bytes, and format themselves for output. The base class holds no value:
 * it yields no bytes and formats as the entry title. The empty, string, titled string, Int32,
 * Int16 and byte payloads override the parts they need. For the numeric types, FromBytes reads
 * back the layout ToBytes writes, and their value form always includes the entry title.
 */
using System;
using System.Text;
using Logging;
using LogicNP.CryptoLogger;

namespace LogicNP.CryptoLogger
{
    public class LogEntryData
    {
        public LogEntryData()
        {
        }

        /// <summary>
        /// Shared zero-length array returned for empty strings, so encoding "" allocates nothing.
        /// </summary>
        internal static byte[] EmptyBytes = new byte[0];
        /// <summary>
        /// Shared value-less base payload, which formats as the entry title.
        /// </summary>
        internal static LogEntryData Default = new LogEntryData();

        // translate to a byte array
        internal virtual byte[] ToBytes()
        {
            // Null means no payload bytes, which differs from the empty array StringEntryData
            // returns for "".
            return null;
        }

        // Number of bytes in the byte representation
        internal virtual int ByteLength()
        {
            return 0;
        }

        // create from byte representation
        internal virtual void FromBytes(byte[] bytes)
        {
        }

        internal virtual string FormatValue(LogEntry le)
        {
            // With no value of its own, the base payload formats as the entry title passed through
            // XmlSettings.RemoveCRLF.
            return XmlSettings.RemoveCRLF(le.title);
        }

        internal virtual string FormatNamed(LogEntry le)
        {
            return XmlSettings.RemoveCRLF(le.title);
        }

        internal virtual string FormatWithPattern(LogEntry le, string objectFormat)
        {
            // The base payload has nothing to apply a format to, so pattern output is empty.
            return String.Empty;
        }
    }
}

namespace Logging
{
    internal sealed class EmptyEntryData : LogEntryData
    {
        /// <summary>
        /// The private constructor makes Instance the only EmptyEntryData.
        /// </summary>
        private EmptyEntryData()
        {
        }

        internal static EmptyEntryData Instance = new EmptyEntryData();

        public override string ToString()
        {
            return StringPool.ReadPooledString(8449);
        }

        internal override string FormatValue(LogEntry le)
        {
            // Formats as an empty string, where the base class falls back to the title.
            return String.Empty;
        }
    }

    /// <summary>
    /// A string based log item.
    /// </summary>
    internal class StringEntryData : LogEntryData
    {
        /// <summary>
        /// Null and empty are kept distinct through ToBytes and FromBytes.
        /// </summary>
        internal string Text;

        internal StringEntryData()
        {
        }

        internal StringEntryData(string message)
        {
            Text = message;
        }

        internal override byte[] ToBytes()
        {
            // Null text gives null, "" gives the shared empty array, and other text gives its
            // UTF-8 bytes. For example, "héllo" gives 6 bytes because é takes two.
            if (Text == null)
                return null;
            if (Text.Length == 0)
                return LogEntryData.EmptyBytes;
            return Encoding.UTF8.GetBytes(Text);
        }

        internal override int ByteLength()
        {
            if (Text == null)
                return 0;
            // Counts two bytes per UTF-16 character, so "abc" gives 6.
            return Text.Length * 2;
        }

        internal override void FromBytes(byte[] bytes)
        {
            // Mirrors ToBytes, so null and empty text each round-trip to the same value.
            if (bytes == null)
                Text = null;
            else if (bytes.Length == 0)
                Text = String.Empty;
            else
                Text = Encoding.UTF8.GetString(bytes);
        }

        public override string ToString()
        {
            return Text;
        }

        internal override string FormatNamed(LogEntry le)
        {
            // The named form here is the title alone, and TitledStringEntryData overrides it to
            // append the text.
            return XmlSettings.RemoveCRLF(le.title);
        }

        internal override string FormatValue(LogEntry le)
        {
            return XmlSettings.RemoveCRLF(Text);
        }

        internal override string FormatWithPattern(LogEntry le, string objectFormat)
        {
            // The format argument is ignored, and the text is written with RemoveCRLF applied.
            return XmlSettings.RemoveCRLF(Text);
        }
    }

    internal sealed class TitledStringEntryData : StringEntryData
    {
        internal TitledStringEntryData()
            : base()
        {
        }

        internal TitledStringEntryData(string message)
            : base(message)
        {
        }

        internal override string FormatNamed(LogEntry le)
        {
            // Title and text are each passed through RemoveCRLF and joined by a pooled separator
            // string.
            return String.Concat(XmlSettings.RemoveCRLF(le.title), StringPool.ReadPooledString(8589),
                XmlSettings.RemoveCRLF(Text));
        }
    }

    internal sealed class Int32EntryData : LogEntryData
    {
        private int _value;

        internal Int32EntryData()
        {
        }

        internal Int32EntryData(int value)
        {
            _value = value;
        }

        internal override byte[] ToBytes()
        {
            // BitConverter writes four bytes in the machine's byte order, and FromBytes reads them
            // back the same way.
            return BitConverter.GetBytes(_value);
        }

        internal override int ByteLength()
        {
            return 4;
        }

        internal override void FromBytes(byte[] bytes)
        {
            // Reads four bytes from offset 0, and a shorter array makes BitConverter throw.
            _value = BitConverter.ToInt32(bytes, 0);
        }

        public override string ToString()
        {
            return _value.ToString();
        }

        internal override string FormatNamed(LogEntry le)
        {
            return String.Concat(XmlSettings.RemoveCRLF(le.title), StringPool.ReadPooledString(8589), _value.ToString());
        }

        internal override string FormatValue(LogEntry le)
        {
            // The value form reuses the named form, so the output is the title, separator and
            // number.
            return FormatNamed(le);
        }

        internal override string FormatWithPattern(LogEntry le, string objectFormat)
        {
            // A null or empty format falls back to plain ToString, and otherwise the .NET numeric
            // format applies. For example, 255 with "X8" gives "000000FF".
            if (String.IsNullOrEmpty(objectFormat))
                return _value.ToString();

            return _value.ToString(objectFormat);
        }
    }

    internal sealed class Int16EntryData : LogEntryData
    {
        private short _value;

        internal Int16EntryData()
        {
        }

        internal Int16EntryData(short val)
        {
            _value = val;
        }

        internal override byte[] ToBytes()
        {
            // Two bytes in machine byte order, matching ByteLength and the two-byte read in
            // FromBytes.
            return BitConverter.GetBytes(_value);
        }

        internal override int ByteLength()
        {
            return 2;
        }

        internal override void FromBytes(byte[] bytes)
        {
            _value = BitConverter.ToInt16(bytes, 0);
        }

        public override string ToString()
        {
            return _value.ToString();
        }

        internal override string FormatNamed(LogEntry le)
        {
            return String.Concat(XmlSettings.RemoveCRLF(le.title), StringPool.ReadPooledString(8589), _value.ToString());
        }

        internal override string FormatValue(LogEntry le)
        {
            return FormatNamed(le);
        }

        internal override string FormatWithPattern(LogEntry le, string objectFormat)
        {
            // Same rule as the Int32 payload. For example, 42 with "D5" gives "00042".
            if (String.IsNullOrEmpty(objectFormat))
                return _value.ToString();

            return _value.ToString(objectFormat);
        }
    }

    internal sealed class ByteEntryData : LogEntryData
    {
        private byte _value;

        internal ByteEntryData()
        {
        }

        internal ByteEntryData(byte val)
        {
            _value = val;
        }

        internal override byte[] ToBytes()
        {
            // A one-element array holding the value, matching ByteLength of 1.
            byte[] a = new byte[1];
            a[0] = _value;
            return a;
        }

        internal override int ByteLength()
        {
            return 1;
        }

        internal override void FromBytes(byte[] bytes)
        {
            // Reads only the first byte, and an empty array throws.
            _value = bytes[0];
        }

        public override string ToString()
        {
            return _value.ToString();
        }

        internal override string FormatNamed(LogEntry le)
        {
            return String.Concat(XmlSettings.RemoveCRLF(le.title), StringPool.ReadPooledString(8589), _value.ToString());
        }

        internal override string FormatValue(LogEntry le)
        {
            return FormatNamed(le);
        }

        internal override string FormatWithPattern(LogEntry le, string objectFormat)
        {
            // Same rule as the other numeric payloads. For example, 10 with "X2" gives "0A".
            if (String.IsNullOrEmpty(objectFormat))
                return _value.ToString();

            return _value.ToString(objectFormat);
        }
    }
}
