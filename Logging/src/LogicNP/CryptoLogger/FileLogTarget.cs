using System;
using System.IO;
using System.Xml;
using System.Security.Cryptography;
using Logging;

namespace LogicNP.CryptoLogger
{
    /// <summary>
    /// Log target that writes log entries to a file, optionally encrypted with a password.
    /// </summary>
    public sealed class FileLogTarget : LogTarget
    {
        #region Constants
        internal const string LogExtension = ".log";
        #endregion
    
        #region Fields
        internal FileStream RawStream;
        internal CryptoStream CipherStream;
        internal Stream OutputStream;
        internal string BaseFileNameValue;
        internal long MaxFileSizeValue;
        internal LogFileRotation RotationValue;
        internal long CurrentRotationPeriod;
        internal string Extension;
        private string currFileName;
        internal BinaryWriter Writer;
        internal OutputFormat FormatValue;
        internal bool AppendMode = true;
        internal string PasswordValue = String.Empty;
        #endregion

        #region Public Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FileLogTarget"/> class.
        /// </summary>
        public FileLogTarget() : base()
        {
        }
        #endregion

        #region Markers
        /// <summary>
        /// These identify plain and encrypted binary logs in the header; they are parsed once when
        /// the type loads.
        /// </summary>
        internal static Guid PlainMarker = new Guid(StringPool.ReadPooledString(10793));
        internal static Guid EncryptedMarker = new Guid(StringPool.ReadPooledString(10866));
        #endregion
    
        #region Internal Methods
        internal override string GetDisplayName()
        {
            return StringPool.ReadPooledString(8664) + GetCurrentFileName() + StringPool.ReadPooledString(5230);
        }
        #endregion
    
        #region Public Properties
        /// <summary>
        /// Gets or sets the base filename for the output file.
        /// </summary>
        /// <value>The base filename for the output file.</value>
        public string BaseFileName
        {
            get
            {
                return BaseFileNameValue;
            }
            set
            {
                // Settings are locked while started. The error goes to OnError, the value stays
                // unchanged, and nothing is thrown.
                if (IsStarted)
                {
                    OwnerLogger.OnError(new Exception(StringPool.ReadPooledString(8745)));
                    return;
                }
                BaseFileNameValue = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the log entries will be appended to
        /// the existing file without overwriting it.
        /// </summary>
        /// <value><c>true</c> if the log entries will be appended to the existing file; otherwise, <c>false</c>.</value>
        public bool Append
        {
            get
            {
                return AppendMode;
            }
            set
            {
                if (IsStarted)
                {
                    OwnerLogger.OnError(new Exception(StringPool.ReadPooledString(9107)));
                    return;
                }
                AppendMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum file size in bytes.
        /// When the file exceeds the size set by this property, it will be rotated.
        /// If file rotation is currently active (value of the <see cref="LogFileRotation"/> property is different 
        /// from <see cref="LogFileRotation.None"/>), the file will also be rotated when the time interval expires.
        /// </summary>
        /// <value>The maximum file size.</value>
        public long MaxFileSize
        {
            get
            {
                return MaxFileSizeValue;
            }
            set
            {
                if (IsStarted)
                {
                    OwnerLogger.OnError(new Exception(StringPool.ReadPooledString(9465)));
                    return;
                }
                MaxFileSizeValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of interval in which the file is rotated.
        /// </summary>
        /// <value>The log file rotation.</value>
        public LogFileRotation LogFileRotation
        {
            get
            {
                return RotationValue;
            }
            set
            {
                if (IsStarted)
                {
                    OwnerLogger.OnError(new Exception(StringPool.ReadPooledString(9833)));
                    return;
                }
                RotationValue = value;
            }
        }

        private string MakeFileNamePart(string baseFileName)
        {
            // Tries numbered names from 1 upward. It returns the first that doesn't exist, or,
            // when there is no password, the first existing file still under MaxFileSizeValue so
            // it can be appended to. For example, if file 1 is full and file 2 is missing, file
            // 2's name is returned. Encrypted files are never reused because Open truncates them.
            int i = 1;
            while (true)
            {
                string checkFileName = baseFileName + StringPool.ReadPooledString(5680) + i.ToString(StringPool.ReadPooledString(10209)) + Extension;
                if (!File.Exists(checkFileName))
                    return checkFileName;

                if (string.IsNullOrEmpty(PasswordValue))
                {
                    FileInfo fi = new FileInfo(checkFileName);
                    if (fi.Length < MaxFileSizeValue)
                        return checkFileName;
                }

                i++;
            }
        }

        private long GetTotalIntervals(DateTime now)
        {
            switch(RotationValue)
            {
                // Each case counts whole periods since DateTime.MinValue, so the value changes
                // exactly when a new period starts. EveryHour gives days * 24 + hour, and
                // EveryMonth gives year * 12 + month, for example 10 * 12 + 3 = 123.
                case LogFileRotation.EveryMinute: return ((GetTotalDays(now) * 24 + now.Hour) * 60 + now.Minute);
                case LogFileRotation.EveryHour: return ((GetTotalDays(now) * 24 + now.Hour));
                case LogFileRotation.EveryDay: return (GetTotalDays(now));
                case LogFileRotation.EveryMonth: return (now.Year * 12 + now.Month);
            }
            // None yields 0; RotateIfNeeded never compares it because it checks for None first.
            return 0;
        }

        private int GetTotalDays(DateTime dt)
        {
            // Truncates to whole days. DateTime.MaxValue is about 3.65 million days, so the cast
            // fits in int.
            return (int)(dt - DateTime.MinValue).TotalDays;
        }

        private string GetDateFormat(LogFileRotation rotation)
        {
            switch(rotation)
            {
                case LogFileRotation.EveryMinute: return StringPool.ReadPooledString(10214);
                case LogFileRotation.EveryHour: return StringPool.ReadPooledString(10247);
                case LogFileRotation.EveryDay: return StringPool.ReadPooledString(10274);
                case LogFileRotation.EveryMonth: return StringPool.ReadPooledString(10295);
            }
            return String.Empty;
        }

        private string EvaluateCurrFilename()
        {
            string fileName = BaseFileNameValue;
            Extension = Path.GetExtension(fileName);
            // The extension is removed before placeholders and the date part are added, then
            // re-added last so it stays at the end. A name without an extension gets the pooled
            // default.
            if (string.IsNullOrEmpty(Extension))
                Extension = StringPool.ReadPooledString(10310);
            else
                fileName = fileName.Substring(0, fileName.Length - Extension.Length);
                
            fileName = OwnerLogger.ExpandPlaceHolders(fileName);
            if (RotationValue != LogFileRotation.None)
            {
                // UTC is used here and in RotateIfNeeded, so the period stored with the name
                // matches the one checked later.
                DateTime logFileTime = DateTime.UtcNow;
                string dateTimePart = logFileTime.ToString(GetDateFormat(RotationValue));
                fileName += StringPool.ReadPooledString(10319) + dateTimePart;
                CurrentRotationPeriod = GetTotalIntervals(logFileTime);
            }
            // Only a positive size limit gets a numbered part; zero or negative uses the plain
            // name.
            if (MaxFileSizeValue > 0)
                fileName = MakeFileNamePart(fileName); 
            else
                fileName += Extension;
            return fileName;
        }

        /// <summary>
        /// Gets the file name of the currently opened log file.
        /// </summary>
        /// <returns>The log's file name.</returns>
        public string GetCurrentFileName()
        {
            return currFileName;
        }

        /// <summary>
        /// Gets or sets the password used for the file encryption. 
        /// If this property is not set, the target writes the file unencrypted.
        /// </summary>
        /// <value>The file encryption password.</value>
        public string Password
        {
            get
            {
                return PasswordValue;
            }
            set
            {
                if (IsStarted)
                {
                    OwnerLogger.OnError(new Exception(StringPool.ReadPooledString(10322)));
                    return;
                }
                PasswordValue = value;
            }
        }
        #endregion

        #region Private Static Methods
        internal static CryptoStream CreateEncryptStream(FileStream fs, byte[] key)
        {
            Rijndael rij = Rijndael.Create();
            rij.Mode = CipherMode.CBC;
            rij.Padding = PaddingMode.PKCS7;
            rij.BlockSize = 128;
            rij.KeySize = 128;
            // The IV is always sixteen zero bytes. The key length comes from ComputeKey and must
            // be one the cipher accepts.
            ICryptoTransform transform = rij.CreateEncryptor(key, new byte[16]);
            CryptoStream cs = new CryptoStream(fs, transform, CryptoStreamMode.Write);
            return cs;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Opens the target.
        /// </summary>
        /// <returns><c>true</c> when the target is open.</returns>
        protected internal override bool Open()
        {
            // Calling Open again while a stream exists does nothing.
            if (RawStream != null)
                return true;

            // Only Rotate clears currFileName, so reopening after Close reuses the same file.
            if (string.IsNullOrEmpty(currFileName))
                currFileName = EvaluateCurrFilename();

            byte[] key = null;
            string password = OwnerLogger.ExpandPlaceHolders(PasswordValue);
            // With a password the file is always truncated, so encrypted logs never append, even
            // when Append is true.
            FileMode mode = (AppendMode && string.IsNullOrEmpty(password)) ? FileMode.Append : FileMode.Create;
            // FileShare.Read lets other readers open the file while it is being written.
            RawStream = new FileStream(currFileName, mode, FileAccess.Write, FileShare.Read);
            if (!string.IsNullOrEmpty(password))
            {
                key = XmlSettings.ComputeKey(password);
                CipherStream = CreateEncryptStream(RawStream, key);
                OutputStream = CipherStream;
            }
            else
                OutputStream = RawStream;

            // The header must be written before the writer exists; key is null when there is no
            // password.
            if (FormatValue == OutputFormat.Binary)
                WriteHeader(key);

            CreateWriter();
            return true;
        }

        internal void WriteHeader(byte[] key)
        {
            long len = RawStream.Length;
            // The header goes only into an empty file, so reopening an existing binary log in
            // append mode doesn't add a second header. The layout is marker, then key-derived
            // bytes when encrypted, then version. It is written straight to RawStream, so it stays
            // unencrypted while entries go through the cipher.
            if (len == 0)
            {
                byte[] guidBytes;
                if (CipherStream != null)
                    guidBytes = EncryptedMarker.ToByteArray();
                else
                    guidBytes = PlainMarker.ToByteArray();

                // log file signature
                RawStream.Write(guidBytes, 0, guidBytes.Length);

                // data derived from the encryption key
                if (CipherStream != null)
                {
                    byte[] keyBytes = XmlSettings.ComputeKey(key);
                    RawStream.Write(keyBytes, 0, keyBytes.Length);
                }

                // file structure version
                FileHeader fileHeader = new FileHeader();
                fileHeader.WriteTo(RawStream);
            }
        }

        internal void CreateWriter()
        {
            // The writer wraps OutputStream, so with a password every entry passes through the
            // cipher. Open recreates it each time because OutputStream changes.
            Writer = new BinaryWriter(OutputStream);
        }

        /// <summary>
        /// Closes the currently open target.
        /// </summary>
        protected internal override void Close()
        {
            if (OutputStream != null)
            {
                // Closing the outermost stream closes the cipher stream, which writes the final
                // padded block and closes the FileStream beneath it.
                OutputStream.Close();
                OutputStream = null;
                RawStream = null;
                CipherStream = null;
            }
        }

        /// <summary>
        /// A read-only property that retrieves whether the target is open at the moment.
        /// </summary>
        /// <value><c>true</c> if the target is open; otherwise, <c>false</c>.</value>
        public override bool IsOpen
        {
            get
            {
                // RawStream can be non-null with its handle already closed, so the handle is
                // checked.
                if (RawStream != null)
                {
                    return !RawStream.SafeFileHandle.IsClosed;
                }

                return false;
            }
        }

        internal void RotateIfNeeded()
        {
            if (RotationValue != LogFileRotation.None)
            {
                long totalIntervals = GetTotalIntervals(DateTime.UtcNow);
                // A period change rotates and returns, skipping the size check because the new
                // file is fresh.
                if (CurrentRotationPeriod != totalIntervals)
                {
                    Rotate();
                    return;
                }
            }
            if (MaxFileSizeValue != 0)
            {
                // Checked only after an entry is written, so a file can exceed MaxFileSizeValue by
                // up to one entry. Position includes existing content when the file was opened for
                // append.
                if (RawStream.Position > MaxFileSizeValue)
                {
                    Rotate();
                }
            }
        }

        private void Rotate()
        {
            // Closing first and clearing the name makes Open compute a new name and write a header
            // into the new file.
            Close();
            currFileName = null;
            Open();
        }
        #endregion
    
        #region Public Methods
        /// <summary>
        /// Writes a single log entry to the output target.
        /// </summary>
        /// <param name="le">The log entry to write.</param>
        public override void WriteLogEntry(LogEntry le)
        {
            if (FormatValue == OutputFormat.Binary)
                WriteLogEntryAsBinary(le, OutputStream);
            else
                WriteLogEntryAsText(le, OutputStream);
            
            // Rotation happens after writing, so the entry that crosses a limit stays in the old
            // file.
            RotateIfNeeded();
        }

        /// <summary>
        /// Saves the target's settings to the targetNode.
        /// </summary>
        /// <param name="targetNode">The target node.</param>
        public override void SaveSettings(System.Xml.XmlNode targetNode)
        {
            base.SaveSettings (targetNode);
            // Attribute names must match the ones LoadSettings reads.
            XmlSettings.SetAttribute(targetNode, StringPool.ReadPooledString(10684), AppendMode);
            XmlSettings.SetAttribute(targetNode, StringPool.ReadPooledString(10697), RotationValue);
            XmlSettings.SetAttribute(targetNode, StringPool.ReadPooledString(10728), BaseFileNameValue);
            XmlSettings.SetAttribute(targetNode, StringPool.ReadPooledString(10753), MaxFileSizeValue);
            XmlSettings.SetAttribute(targetNode, StringPool.ReadPooledString(10776), PasswordValue);
            XmlSettings.SetAttribute(targetNode, StringPool.ReadPooledString(5605), FormatValue);
        }
        
        /// <summary>
        /// Loads the target's settings from the targetNode.
        /// </summary>
        /// <param name="targetNode">The target node.</param>
        public override void LoadSettings(XmlNode targetNode)
        {
            base.LoadSettings (targetNode);
            // Fields are set directly, bypassing the IsStarted check the property setters apply.
            // Missing attributes keep the current values.
            AppendMode = XmlSettings.ReadValue(targetNode, StringPool.ReadPooledString(10684), AppendMode);
            RotationValue = XmlSettings.ReadValue<LogFileRotation>(targetNode, StringPool.ReadPooledString(10697), RotationValue);
            BaseFileNameValue = XmlSettings.ReadValue(targetNode, StringPool.ReadPooledString(10728), BaseFileNameValue);
            MaxFileSizeValue = XmlSettings.ReadValue(targetNode, StringPool.ReadPooledString(10753), MaxFileSizeValue);
            PasswordValue = XmlSettings.ReadValue(targetNode, StringPool.ReadPooledString(10776), PasswordValue);
            FormatValue = XmlSettings.ReadValue<OutputFormat>(targetNode, StringPool.ReadPooledString(5605), FormatValue);
        }

        /// <summary>
        /// Gets or sets the output format.
        /// </summary>
        /// <value>The file output format.</value>
        public OutputFormat OutputFormat
        {
            get
            {
                return FormatValue;
            }
            set
            {
                if (IsStarted)
                {
                    OwnerLogger.OnError(new Exception(StringPool.ReadPooledString(5235)));
                    return;
                }
                FormatValue = value;
            }
        }
        #endregion
    }
}
