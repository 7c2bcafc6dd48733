/*
 * Holds a bool as log entry data, serialized as the single byte BitConverter produces and shown as
 * True or False text. FormatValue reuses the named form.
 */
using System;
using LogicNP.CryptoLogger;

namespace Logging {
    class BoolEntryData : LogEntryData {
        /// <summary>
        /// Read by BoolLabelEntryData to pick its label text.
        /// </summary>
        internal bool Value;

        internal BoolEntryData() { }
        internal BoolEntryData(bool value) { Value = value; }

        internal override byte[] ToBytes() {
            return BitConverter.GetBytes(Value);
        }

        internal override int ByteLength() { return 1; }

        internal override void FromBytes(byte[] bytes) {
            // Only bytes[0] is read, and any nonzero byte gives true.
            Value = BitConverter.ToBoolean(bytes, 0);
        }

        public override string ToString() {
            return Value.ToString();
        }

        internal override string FormatNamed(LogEntry entry) {
            return XmlSettings.EncodeTitle(entry.title)
                + StringPool.ReadPooledString(8589) + Value;
        }

        internal override string FormatValue(LogEntry entry) {
            return FormatNamed(entry);
        }

        internal override string FormatWithPattern(LogEntry entry, string pattern) {
            return Value.ToString();
        }
    }
}
