/*
 * Reads a log file whose 16-byte header GUID marks it as plain or encrypted, then deserializes
 * entries one at a time through a BinaryReader. Open must run first: it reads the header and the
 * format version and points the reader at the raw file stream. For encrypted files, TryUnlock then
 * checks a password against the 16 bytes stored after the header. On a match, it swaps the reader
 * onto a decrypting stream that starts at the file's current position. Close releases whichever
 * stream is active.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace App
{
    class EncryptedFileReader : ContentReader
    {
        /// <summary>
        /// Raw file stream; it stays non-null from Open until Close, so the header is read only
        /// once.
        /// </summary>
        internal FileStream fileStream;
        internal CryptoStream cryptoStream;
        /// <summary>
        /// Stream the BinaryReader wraps: the file stream after Open, the decrypting stream after a
        /// successful TryUnlock.
        /// </summary>
        internal Stream activeStream;
        internal FileSource source;
        BinaryReader _binaryReaderCurrent;
        /// <summary>
        /// Check value read from an encrypted header; it is set only when Open sees the encrypted
        /// GUID.
        /// </summary>
        byte[] _encryptedPassword;

        internal EncryptedFileReader(FileSource file)
        {
            this.source = file;
        }


        /// <summary>
        /// The header is parsed only on the first call; a later call keeps the file position and
        /// moves the reader back onto the raw file stream.
        /// </summary>
        protected internal override IAsyncResult Open()
        {
            if (this.fileStream == null)
            {
                this.fileStream = new FileStream(source.FileName, FileMode.Open, FileAccess.Read);
                byte[] algorithmIDBytes = new byte[16];
                this.fileStream.Read(algorithmIDBytes, 0, 16);
                Guid algorithmID = new Guid(algorithmIDBytes);

                if (algorithmID.CompareTo(RollingFileListener.HeaderGuid) == 0)
                {
                    this.source.Encrypted = false;
                }
                else if (algorithmID.CompareTo(RollingFileListener.EncryptedHeaderGuid) == 0)
                {
                    this._encryptedPassword = new byte[16];
                    this.fileStream.Read(this._encryptedPassword, 0, this._encryptedPassword.Length);
                    this.source.Encrypted = true;
                }
                else
                {
                    // The stream is closed before throwing, so an unrecognized header does not
                    // leave the file open.
                    this.fileStream.Close();
                    throw new Exception(string.Format("Logfile '{0}' is corrypt", this.source.FileName));
                }

                // The version is read for both header kinds, so entries or ciphertext start right
                // after it.
                FormatHeader.ReadVersion(this.fileStream);
            }

            this.activeStream = this.fileStream;
            this._binaryReaderCurrent = new BinaryReader(this.activeStream);

            return null;
        }

        /// <summary>
        /// The decryptor is configured for CBC with PKCS7 padding and 128-bit blocks and keys, so
        /// keyBytes must be 16 bytes long.
        /// </summary>
        internal static CryptoStream CreateDecryptStream(FileStream fIn, byte[] keyBytes)
        {
            //Create the SymmetricDecryptor
            Rijndael decryptor = Rijndael.Create();
            decryptor.Mode = CipherMode.CBC;
            decryptor.Padding = PaddingMode.PKCS7;
            decryptor.BlockSize = 128;
            decryptor.KeySize = 128;

            //Create the DecypryptingStream
            CryptoStream cs = new CryptoStream(fIn, decryptor.CreateDecryptor(keyBytes, new byte[16]), CryptoStreamMode.Read);
            return cs;
        }

        internal bool TryUnlock(string password)
        {
            if (password == null || password == string.Empty)
            {
                return false;
            }
            // The MD5 of the password becomes the decryption key, and the MD5 of that key must
            // equal the stored check value.
            byte[] clearPasswordWithSalt = LogHelper.ComputeMd5(password);
            byte[] clearPasswordWithChecksum = LogHelper.ComputeMd5(clearPasswordWithSalt);

            if (!LogHelper.BytesEqual(clearPasswordWithChecksum, this._encryptedPassword))
            {
                return false;
            }

            // Decryption starts at the file stream's current position, just past the version
            // header, which is why Open must come first.
            this.cryptoStream = CreateDecryptStream(this.fileStream, clearPasswordWithSalt);
            this.activeStream = this.cryptoStream;
            this._binaryReaderCurrent = new BinaryReader(this.activeStream);

            return true;
        }

        protected internal override void Close()
        {
            if (this.activeStream != null)
            {
                // When the decrypting stream is active, closing it also closes the file stream it
                // wraps.
                this.activeStream.Close();
                this.activeStream = null;
                this.fileStream = null;
                this.cryptoStream = null;
            }
        }

        internal override void ReadContent(LogEntry e)
        {
            e.Deserialize(this._binaryReaderCurrent);
        }
    }

}
