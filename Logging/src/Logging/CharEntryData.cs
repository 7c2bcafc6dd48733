/*
 * Holds one char as log entry data in the two bytes BitConverter gives for a UTF-16 code unit.
 * Every text form shows the character itself, and the pattern argument is ignored.
 */
using System;
using LogicNP.CryptoLogger;

namespace Logging {
    sealed class CharEntryData : LogEntryData {
        char value;

        internal CharEntryData() { }
        internal CharEntryData(char value) { this.value = value; }

        internal override byte[] ToBytes() {
            return BitConverter.GetBytes(value);
        }

        internal override int ByteLength() { return 2; }

        internal override void FromBytes(byte[] bytes) {
            // Reads bytes[0] and bytes[1] in the machine's byte order, which matches what ToBytes
            // wrote on the same platform.
            value = BitConverter.ToChar(bytes, 0);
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
            return value.ToString();
        }
    }
}
