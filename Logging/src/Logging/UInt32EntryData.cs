/*
 * Holds a uint as log entry data in four bytes in the machine's byte order, covering 0 to
 * 4294967295. The named and value text use the default format.
 */
using System;
using LogicNP.CryptoLogger;

namespace Logging {
    sealed class UInt32EntryData : LogEntryData {
        uint value;

        internal UInt32EntryData() { }
        internal UInt32EntryData(uint value) { this.value = value; }

        internal override byte[] ToBytes() {
            return BitConverter.GetBytes(value);
        }

        internal override int ByteLength() { return 4; }

        internal override void FromBytes(byte[] bytes) {
            // Reads bytes 0 to 3 in this machine's order. A value written with the other byte
            // order comes back with its bytes swapped, so 1 is read as 16777216.
            value = BitConverter.ToUInt32(bytes, 0);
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
            return string.IsNullOrEmpty(pattern) ? value.ToString() : value.ToString(pattern);
        }
    }
}
