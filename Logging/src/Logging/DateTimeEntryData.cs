/*
 * Stores a DateTime as its 64-bit tick count. The round trip through ToBytes and FromBytes keeps
 * the instant but not the Kind, which comes back Unspecified.
 */
using System;
using LogicNP.CryptoLogger;

namespace Logging {
    sealed class DateTimeEntryData : LogEntryData {
        DateTime value;

        internal DateTimeEntryData() { }
        internal DateTimeEntryData(DateTime value) { this.value = value; }

        internal override byte[] ToBytes() {
            return BitConverter.GetBytes(value.Ticks);
        }

        internal override int ByteLength() { return 8; }

        internal override void FromBytes(byte[] bytes) {
            value = new DateTime(BitConverter.ToInt64(bytes, 0));
        }

        public override string ToString() {
            return value.ToString();
        }

        internal override string FormatNamed(LogEntry entry) {
            return XmlSettings.EncodeTitle(entry.title) + StringPool.ReadPooledString(8589) + value;
        }

        internal override string FormatValue(LogEntry entry) {
            return FormatNamed(entry);
        }

        internal override string FormatWithPattern(LogEntry entry, string pattern) {
            // A null or empty pattern falls back to the current culture's default format.
            // Otherwise the pattern is a DateTime format string, so "HH:mm" gives 14:30 for half
            // past two in the afternoon.
            return string.IsNullOrEmpty(pattern) ? value.ToString() : value.ToString(pattern);
        }
    }
}
