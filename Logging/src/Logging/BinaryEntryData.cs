/*
 * Wraps a raw byte array as log entry data. The bytes are stored as given and returned unchanged
 * for serialization, and ToString shows pooled text around their length rather than the bytes
 * themselves.
 */
using System.IO;
using LogicNP.CryptoLogger;

namespace Logging {
    sealed class BinaryEntryData : LogEntryData {
        /// <summary>
        /// Stays null for the default constructor and for Empty. ByteLength then reports 0, and
        /// ToString takes its separate branch.
        /// </summary>
        byte[] value;

        internal BinaryEntryData() { }
        /// <summary>
        /// MemoryStream.ToArray copies the whole buffer regardless of Position, unlike the Stream
        /// overload below, which starts at the current position.
        /// </summary>
        internal BinaryEntryData(MemoryStream stream) { value = stream.ToArray(); }
        internal BinaryEntryData(Stream stream) {
            value = new byte[stream.Length - stream.Position];
            // Holds the bytes from the stream's current position to its end. A single Read may
            // return fewer bytes than requested, so Read is called until the array is full.
            int read = 0, count;
            while (read < value.Length && (count = stream.Read(value, read, value.Length - read)) > 0)
                read += count;
        }
        internal BinaryEntryData(byte[] bytes) { FromBytes(bytes); }

        internal static BinaryEntryData Empty =
            new BinaryEntryData((byte[])null);

        internal override byte[] ToBytes() { return value; }

        internal override int ByteLength() {
            return value != null ? value.Length : 0;
        }

        internal override void FromBytes(byte[] bytes) {
            value = bytes;
        }

        public override string ToString() {
            return value != null
                ? StringPool.ReadPooledString(8621) +
                    value.Length +
                    StringPool.ReadPooledString(8638)
                : StringPool.ReadPooledString(5639);
        }

        internal override string FormatNamed(LogEntry entry) {
            return XmlSettings.EncodeTitle(entry.title) + StringPool.ReadPooledString(5667) + ToString();
        }
    }
}
