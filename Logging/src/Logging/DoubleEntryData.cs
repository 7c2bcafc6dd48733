/*
 * Holds a double as log entry data in its eight IEEE 754 bytes. ToString uses a pooled format
 * string, the named and value forms use the default format, and FormatWithPattern takes a caller's
 * numeric format.
 */
using System;
using LogicNP.CryptoLogger;

namespace Logging {
    sealed class DoubleEntryData : LogEntryData {
        double value;

        internal DoubleEntryData() { }
        internal DoubleEntryData(double value) { this.value = value; }

        internal override byte[] ToBytes() {
            return BitConverter.GetBytes(value);
        }

        internal override int ByteLength() { return 8; }

        internal override void FromBytes(byte[] bytes) {
            value = BitConverter.ToDouble(bytes, 0);
        }

        public override string ToString() {
            return value.ToString(StringPool.ReadPooledString(8618));
        }

        internal override string FormatNamed(LogEntry entry) {
            return XmlSettings.EncodeTitle(entry.title) + StringPool.ReadPooledString(8589) + value.ToString();
        }

        internal override string FormatValue(LogEntry entry) {
            return FormatNamed(entry);
        }

        internal override string FormatWithPattern(LogEntry entry, string pattern) {
            // A null or empty pattern falls back to the default format. With "F2", 3.14159 becomes
            // 3.14, using the current culture's decimal separator.
            return string.IsNullOrEmpty(pattern) ? value.ToString() : value.ToString(pattern);
        }
    }
}
