/*
 * Writes log entries to a file, optionally encrypting them with a key derived from the password,
 * and starts a new file when the rolling period changes or the size limit is passed. The default
 * mode writes entries with WriteTo after a header, and other modes write them with WriteText and
 * no header. OnInitialize builds the path from the base name, expanded variables, a UTC timestamp
 * and a sequence number, then opens the stream. Append writes an entry and calls RollIfNeeded,
 * which reopens the file through OnFlush and OnInitialize. Each setter rejects changes once the
 * listener has started.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;

namespace App {
	public class RollingFileListener : LogAppender {
		internal const string LogExtension = ".log";

		internal FileStream OutputFile;
		internal CryptoStream EncryptingStream;
		internal Stream ActiveStream;
		internal string BaseFileName;
		internal long MaxFileSize;
		internal ConnectionStage Frequency;
		/// <summary>
		/// Holds the period number from GetTimeHash at the moment the current file was named.
		/// </summary>
		internal long LastRollStamp;
		internal string CurrentExtension;
		/// <summary>
		/// Rotate clears this so OnInitialize builds a fresh name, and otherwise it is reused.
		/// </summary>
		string currentFilePath;

		internal BinaryWriter writer;
		internal ToggleOption ModeSetting;
		internal bool EnabledFlag = true;
		internal string Password = string.Empty;

		internal static Guid HeaderGuid = new Guid(StringTable.ReadString(29534));
		internal static Guid EncryptedHeaderGuid = new Guid(StringTable.ReadString(29607));

		internal override string Describe() {
			return StringTable.ReadString(27405) + GetCurrentFilePath() + StringTable.ReadString(5230);
		}

		public string GetFileName() {
			return BaseFileName;
		}

		public void SetFileName(string value) {
			// A change made after start is reported through the error handler and then dropped.
			if(isStarted) {
				errorHandler.HandleError(new Exception(StringTable.ReadString(27486)));
				return;
			}
			BaseFileName = value;
		}

		public bool GetEnabled() {
			return EnabledFlag;
		}

		public void SetEnabled(bool value) {
			if(isStarted) {
				errorHandler.HandleError(new Exception(StringTable.ReadString(27848)));
				return;
			}
			EnabledFlag = value;
		}

		public long GetMaxSize() {
			return MaxFileSize;
		}

		public void SetMaxSize(long value) {
			if(isStarted) {
				errorHandler.HandleError(new Exception(StringTable.ReadString(28206)));
				return;
			}
			MaxFileSize = value;
		}

		public ConnectionStage GetRollingPeriod() {
			return Frequency;
		}

		public void SetRollingPeriod(ConnectionStage value) {
			if(isStarted) {
				errorHandler.HandleError(new Exception(StringTable.ReadString(28574)));
				return;
			}
			Frequency = value;
		}

		public string GetTag() {
			return Password;
		}

		public void SetTag(string value) {
			if(isStarted) {
				errorHandler.HandleError(new Exception(StringTable.ReadString(29063)));
				return;
			}
			Password = value;
		}

		public ToggleOption GetMode() {
			return ModeSetting;
		}

		public void SetMode(ToggleOption value) {
			if(isStarted) {
				errorHandler.HandleError(new Exception(StringTable.ReadString(5235)));
				return;
			}
			ModeSetting = value;
		}

		/// <summary>
		/// Tries numbers from 1 upward and returns the first file that does not exist. Without a
		/// password it also accepts an existing file below MaxFileSize, which is then appended to.
		/// Encrypted output never reuses a file.
		/// </summary>
		string GenerateLogFileName(string fileName) {
			int logNumber = 1;

			while(true) {
				string tempFileName = fileName + StringTable.ReadString(12691) + logNumber.ToString(StringTable.ReadString(28950)) + CurrentExtension;

				if(!File.Exists(tempFileName))
					return tempFileName;

				if(string.IsNullOrEmpty(Password)) {
					FileInfo fileInfo = new FileInfo(tempFileName);
					if(fileInfo.Length < MaxFileSize)
						return tempFileName;
				}

				logNumber++;
			}
		}

		/// <summary>
		/// Turns a time into a period number at the rotation granularity. Example for Connected:
		/// day d at 14:05 gives d*24+14, and at 15:00 gives d*24+15, so a roll occurs. An unknown
		/// value gives 0.
		/// </summary>
		long GetTimeHash(DateTime dateTime) {
			switch(Frequency) {
				case ConnectionStage.Connecting:
					return GetDayHash(dateTime) * 24 * 60 + dateTime.Hour * 60 + dateTime.Minute;

				case ConnectionStage.Connected:
					return GetDayHash(dateTime) * 24 + dateTime.Hour;

				case ConnectionStage.Reading:
					return GetDayHash(dateTime);

				case ConnectionStage.Writing:
					return dateTime.Year * 12 + dateTime.Month;
			}

			return 0;
		}

		DateTime GetWeekStart(DateTime dateTime) {
			int day = 0;

			switch(dateTime.DayOfWeek) {
				case DayOfWeek.Sunday:

					day = -6;

					break;

				case DayOfWeek.Tuesday:

					day = -1;

					break;

				case DayOfWeek.Wednesday:

					day = -2;

					break;

				case DayOfWeek.Thursday:

					day = -3;

					break;

				case DayOfWeek.Friday:

					day = -4;

					break;

				case DayOfWeek.Saturday:

					day = -5;

					break;
			}

			return dateTime.AddDays(day);
		}

		/// <summary>
		/// Counts whole days since DateTime.MinValue, and the cast drops the fraction, so every
		/// time on the same day yields the same value.
		/// </summary>
		int GetDayHash(DateTime dateTime) {
			return (int)(dateTime - DateTime.MinValue).TotalDays;
		}

		string GetDateTimeFormat(ConnectionStage rotation) {
			switch(rotation) {
				case ConnectionStage.Connecting: return StringTable.ReadString(28955);
				case ConnectionStage.Connected: return StringTable.ReadString(28988);
				case ConnectionStage.Reading: return StringTable.ReadString(29015);
				case ConnectionStage.Writing: return StringTable.ReadString(29036);
			}

			return string.Empty;
		}

		string BuildFileName() {
			string fileName = BaseFileName;

			// The extension is split off so the timestamp and number come before it, and a name
			// with no extension gets a default one.
			CurrentExtension = Path.GetExtension(fileName);

			if(string.IsNullOrEmpty(CurrentExtension))
				CurrentExtension = StringTable.ReadString(29051);
			else
				fileName = fileName.Substring(0, fileName.Length - CurrentExtension.Length);

			string fileNameWithoutExt = errorHandler.ExpandVariables(fileName);

			ConnectionStage rot = Frequency;

			// The timestamp and LastRollStamp both come from the same utcNow, so the file name and
			// the period number agree.
			if(rot != default(ConnectionStage)) {
				DateTime utcNow = DateTime.UtcNow;

				string dateTime = utcNow.ToString(GetDateTimeFormat(Frequency));

				fileNameWithoutExt += StringTable.ReadString(29060) + dateTime;

				LastRollStamp = GetTimeHash(utcNow);
			}

			// With a size limit the sequence number is added, and GenerateLogFileName appends the
			// extension itself.
			if(MaxFileSize > 0)
				fileNameWithoutExt = GenerateLogFileName(fileNameWithoutExt);
			else
				fileNameWithoutExt += CurrentExtension;

			return fileNameWithoutExt;
		}

		public string GetCurrentFilePath() {
			return currentFilePath;
		}

		internal static CryptoStream CreateEncryptingStream(FileStream fileStream, byte[] encryptionKey) {
			Rijndael rijndael = Rijndael.Create();

			rijndael.Mode = CipherMode.CBC;
			rijndael.Padding = PaddingMode.PKCS7;
			rijndael.BlockSize = 128;
			rijndael.KeySize = 128;

			return new CryptoStream(fileStream, rijndael.CreateEncryptor(encryptionKey, new byte[16]), CryptoStreamMode.Write);
		}

		protected internal override bool OnInitialize() {
			if(OutputFile != null)
				return true;

			if(string.IsNullOrEmpty(currentFilePath))
				currentFilePath = BuildFileName();

			byte[] encryptionKey = null;

			string password = errorHandler.ExpandVariables(Password);

			// Unencrypted output with EnabledFlag set appends to the file, while encrypted output
			// or a cleared flag truncates it.
			OutputFile = new FileStream(currentFilePath, EnabledFlag && string.IsNullOrEmpty(password) ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read);

			if(!string.IsNullOrEmpty(password)) {
				// The key is derived from the expanded password, not from the raw Password field.
				encryptionKey = LogHelper.ComputeMd5(password);
				EncryptingStream = CreateEncryptingStream(OutputFile, encryptionKey);
				ActiveStream = EncryptingStream;
			}
			else
				ActiveStream = OutputFile;

			if(ModeSetting == default(ToggleOption))
				WriteEncryptionHeader(encryptionKey);

			CreateWriter();

			return true;
		}

		/// <summary>
		/// Writes directly to OutputFile, bypassing the cipher, so the GUID, the key hash and the
		/// version stay unencrypted ahead of the ciphertext.
		/// </summary>
		internal virtual void WriteEncryptionHeader(byte[] encryptionKey) {
			// skip the header if file already exists
			if(OutputFile.Length != 0)
				return;

			byte[] byteHeader;

			if(EncryptingStream != null)
				byteHeader = EncryptedHeaderGuid.ToByteArray();
			else
				byteHeader = HeaderGuid.ToByteArray();

			OutputFile.Write(byteHeader, 0, byteHeader.Length);

			if(EncryptingStream != null) {
				// Encrypted files also get a second hash, taken over the key bytes, right after
				// the GUID.
				byte[] key = LogHelper.ComputeMd5(encryptionKey);
				OutputFile.Write(key, 0, key.Length);
			}

			FormatHeader header = new FormatHeader();

			header.WriteVersion(OutputFile);
		}

		internal virtual void CreateWriter() {
			writer = new BinaryWriter(ActiveStream);
		}

		/// <summary>
		/// Closing a CryptoStream also closes the file beneath it. All three fields are cleared so
		/// that CanWrite reports false and OnInitialize opens a new file.
		/// </summary>
		protected internal override void OnFlush() {
			if(ActiveStream != null) {
				ActiveStream.Close();
				ActiveStream = null;
				OutputFile = null;
				EncryptingStream = null;
			}
		}

		public override bool CanWrite() {
			// Returns false before OnInitialize and after OnFlush, because OutputFile is null at
			// those times.
			return OutputFile == null ? false : !OutputFile.SafeFileHandle.IsClosed;
		}

		internal void RollIfNeeded() {
			if(Frequency != default(ConnectionStage)) {
				long now = GetTimeHash(DateTime.UtcNow);

				// A change of period rotates the file and returns, which skips the size check.
				if(LastRollStamp != now) {
					Rotate();
					return;
				}
			}

			// This compares the raw file position, headers and ciphertext included, after the
			// write, so a file can exceed MaxFileSize by one entry.
			if(MaxFileSize != 0 && OutputFile.Position > MaxFileSize)
				Rotate();
		}

		/// <summary>
		/// Clearing the path makes BuildFileName choose a new timestamp and sequence number.
		/// </summary>
		void Rotate() {
			OnFlush();

			currentFilePath = null;

			OnInitialize();
		}

		public override void Append(LogEntry packet) {
			if(ModeSetting == default(ToggleOption))
				WriteTo(packet, ActiveStream);
			else
				WriteText(packet, ActiveStream);

			RollIfNeeded();
		}

		/// <summary>
		/// These attribute names have to match the ones read in LoadFromXml. The password is saved
		/// as stored, with variables unexpanded.
		/// </summary>
		public override void SaveToXml(XmlNode node) {
			base.SaveToXml(node);

			LogHelper.AppendAttribute(node, StringTable.ReadString(29425), EnabledFlag);
			LogHelper.AppendAttribute(node, StringTable.ReadString(29438), Frequency);
			LogHelper.AppendAttribute(node, StringTable.ReadString(29469), BaseFileName);
			LogHelper.AppendAttribute(node, StringTable.ReadString(29494), MaxFileSize);
			LogHelper.AppendAttribute(node, StringTable.ReadString(29517), Password);
			LogHelper.AppendAttribute(node, StringTable.ReadString(5605), ModeSetting);
		}

		public override void LoadFromXml(XmlNode node) {
			base.LoadFromXml(node);

			EnabledFlag = LogHelper.ReadAttribute(node, StringTable.ReadString(29425), EnabledFlag);
			Frequency = LogHelper.ReadAttribute<ConnectionStage>(node, StringTable.ReadString(29438), Frequency);
			BaseFileName = LogHelper.ReadAttribute(node, StringTable.ReadString(29469), BaseFileName);
			MaxFileSize = LogHelper.ReadAttribute(node, StringTable.ReadString(29494), MaxFileSize);
			Password = LogHelper.ReadAttribute(node, StringTable.ReadString(29517), Password);
			ModeSetting = LogHelper.ReadAttribute<ToggleOption>(node, StringTable.ReadString(5605), ModeSetting);
		}
	}
}
