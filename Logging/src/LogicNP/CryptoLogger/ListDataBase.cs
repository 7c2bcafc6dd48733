/*
 * Builds list-shaped log entry data by appending UTF-8 strings to a memory stream, each item
 * ending in a separator, and snapshots the stream into a cache on ToBytes. Once that cache is set,
 * ByteLength and ToString read it. ListData adds plain items, PropertiesData groups name/value
 * pairs under categories, and TableData writes a column count and header flag before the row
 * cells.
 */
using System;
using System.IO;
using System.Text;

namespace LogicNP.CryptoLogger
{
    public class ListDataBase : LogEntryData
    {
        /// <summary>
        /// Receives every WriteValue call, and its Position, not its Length, is taken as the amount
        /// written.
        /// </summary>
        internal MemoryStream entryStream;

        internal byte[] cachedBytes;
        /// <summary>
        /// Set by FromBytes. Once it is true, ToBytes and ByteLength ignore the stream even if more
        /// items are written.
        /// </summary>
        bool hasCachedBytes;
        internal byte[] scratchBuffer = new byte[200];

        public ListDataBase() { entryStream = new MemoryStream(); }

        static byte[] separatorBytes = Encoding.UTF8.GetBytes(Logging.XmlSettings.ItemSeparator);
        static byte[] emptyMarkerBytes = Encoding.UTF8.GetBytes(Logging.StringPool.ReadPooledString(8641));

        internal void WriteValue(string value) {
            if (value == null)
            {
                entryStream.Write(separatorBytes, 0, separatorBytes.Length);
                return;
            }

            if (value.Length == 0)
            {
                entryStream.Write(emptyMarkerBytes, 0, emptyMarkerBytes.Length);
                entryStream.Write(separatorBytes, 0, separatorBytes.Length);
                return;
            }

            if (value.Length == 1)
            {
                // A one-character value equal to the empty marker is swapped for another pooled
                // string, so it is not written as the marker itself.
                if (value == Logging.StringPool.ReadPooledString(8641))
                    value = Logging.StringPool.ReadPooledString(8644);
            }

            value = Logging.XmlSettings.EncodeValue(value);

            int byteCount = Encoding.UTF8.GetByteCount(value);
            if (byteCount > scratchBuffer.Length)
            {
                // The buffer grows to at least double its old size. With the 200-byte buffer, a
                // 250-byte value gives 400 bytes, and a 900-byte value gives 900.
                scratchBuffer = new byte[Math.Max(byteCount, scratchBuffer.Length * 2)];
            }

            int len = Encoding.UTF8.GetBytes(value, 0, value.Length, scratchBuffer, 0);
            entryStream.Write(scratchBuffer, 0, len);
            entryStream.Write(separatorBytes, 0, separatorBytes.Length);
        }

        internal override byte[] ToBytes() {
            if (hasCachedBytes)
                return cachedBytes;


            // When nothing has been written, the shared empty array is returned without caching,
            // so items written later still count.
            long len = entryStream.Position;
            if (0 == len)
                return LogEntryData.EmptyBytes;


            FromBytes(entryStream.ToArray());
            return cachedBytes;
        }

        internal override int ByteLength() {
            return hasCachedBytes
                ? cachedBytes != null ? cachedBytes.Length : 0
                : (int)entryStream.Position;
        }

        internal override void FromBytes(byte[] bytes) {
            cachedBytes = bytes;
            hasCachedBytes = true;
        }

        public override string ToString() {
            return cachedBytes != null ? Encoding.UTF8.GetString(cachedBytes) : String.Empty;
        }
    }

    public class ListData : ListDataBase
    {
        internal static ListData Instance;
        /// <summary>
        /// The shared instance is marked as cached with null bytes. Its ToBytes then returns null,
        /// ByteLength returns 0 and ToString returns an empty string.
        /// </summary>
        static ListData() {
            Instance = new ListData();
            Instance.FromBytes(null);
        }

        public ListData() { }

        public void AddItem(string value) {
            WriteValue(value);
        }
    }

    public sealed class PropertiesData : ListData {
        internal new static PropertiesData Instance;
        static PropertiesData() {
            Instance = new PropertiesData();
            Instance.FromBytes(null);
        }

        /// <summary>
        /// True until the first category is written. It decides whether StartCategory must first
        /// close the previous category with a null item.
        /// </summary>
        bool noCategoryStarted = true;

        public PropertiesData() { }

        public void StartCategory(string categoryName) {
            if (categoryName == null)
                return;

            if (!noCategoryStarted)
                WriteValue(null);

            WriteValue(categoryName);
            noCategoryStarted = false;
        }

        public void AddProperty(string name, string value) {
            if (name == null)
                return;

            if (noCategoryStarted)
                StartCategory(Logging.StringPool.ReadPooledString(8649));

            WriteValue(name);
            WriteValue(value);
        }

        internal override byte[] ToBytes() {
            // Closes the open category with two null items, which are two bare separators, then
            // defers to the base snapshot.
            if (!noCategoryStarted) {
                WriteValue(null);
                WriteValue(null);
            }

            return base.ToBytes();
        }

        public override string ToString() {
            return cachedBytes != null ?
                Encoding.UTF8.GetString(cachedBytes) :
                String.Empty;
        }
    }

    public sealed class TableData : ListData
    {
        internal bool HasColumnNames;

        private int columnCount;
        private int currentColumn;


        internal TableData() { }

        public TableData(bool hasColumnNames, int numColumns) {
            HasColumnNames = hasColumnNames;
            columnCount = numColumns;

            // The column count and header flag are written first as the stream's first two items,
            // for example "3" and "True".
            WriteValue(numColumns.ToString());
            WriteValue(hasColumnNames.ToString());
        }

        public void AddRowEntry(string value) {
            WriteValue(value);
            currentColumn++;
        }

        public void EndRow() {
            // Pads a short row with null items, so with 4 columns and 1 entry three separators are
            // written. A row at or above the column count gets no padding.
            for (int i = currentColumn; i < columnCount; i++)
                WriteValue(null);

            currentColumn = 0;
        }
    }
}
