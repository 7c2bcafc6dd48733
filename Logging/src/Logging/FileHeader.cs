/*
 * Writes and reads a four-byte version number for binary log files. WriteTo emits the static bytes
 * of the current version, while ReadFrom creates a new header and fills its version field from the
 * next Int32 in the stream.
 */
using System;
using System.IO;

namespace Logging
{
    /// <summary>
    /// Version header written at the start of binary log files.
    /// </summary>
    internal sealed class FileHeader
    {
        #region Constants
        private const int CurrentVersion = 1;
        #endregion

        #region Fields
        private int version = CurrentVersion;
        /// <summary>
        /// Computed once for all instances; WriteTo writes these bytes rather than the instance's
        /// version field.
        /// </summary>
        private static byte[] versionBytes = BitConverter.GetBytes(CurrentVersion);
        #endregion

        #region Public Constructors
        public FileHeader()
        {
        }
        #endregion

        #region Internal Methods
        internal void WriteTo(Stream stream)
        {
            stream.Write(versionBytes, 0, versionBytes.Length);
        }

        internal static FileHeader ReadFrom(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            FileHeader header = new FileHeader();
            // Reads exactly four bytes and advances the stream past them; a stream with fewer
            // remaining bytes throws EndOfStreamException.
            header.version = reader.ReadInt32();
            return header;
        }
        #endregion
    }
}
