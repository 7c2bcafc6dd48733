namespace App.Logging
{
    using System;
    using LogicNP.CryptoLogger;
    
    internal sealed class LogRecordFormatter
    {

        internal string encodedText;
        private LogicNP.CryptoLogger.LogEntry entry;
        internal FieldRegistry registry = new FieldRegistry();

        public LogRecordFormatter() => RegisterFields();
        private void RegisterFields()
        {
            // Each field name read from the table is bound to a getter here, once per formatter.
            // All getters read whichever entry FormatEntry last stored.
            this.registry.cf8b372ef5300488eb640afae81b40f20(StringTable.ReadString(1), new FieldValueGetter(this.GetAppName));
            this.registry.cf8b372ef5300488eb640afae81b40f20(StringTable.ReadString(16), new FieldValueGetter(this.GetHostName));
            this.registry.cf8b372ef5300488eb640afae81b40f20(StringTable.ReadString(33), new FieldValueGetter(this.GetTimeStamp));
            this.registry.cf8b372ef5300488eb640afae81b40f20(StringTable.ReadString(52), new FieldValueGetter(this.GetTitle));
            this.registry.cf8b372ef5300488eb640afae81b40f20(StringTable.ReadString(63), new FieldValueGetter(this.GetLevel));
            this.registry.cf8b372ef5300488eb640afae81b40f20(StringTable.ReadString(74), new FieldValueGetter(this.GetLevelUpper));
            this.registry.cf8b372ef5300488eb640afae81b40f20(StringTable.ReadString(85), new FieldValueGetter(this.GetSessionName));
            this.registry.cf8b372ef5300488eb640afae81b40f20(StringTable.ReadString(100), new FieldValueGetter(this.GetThreadId));
            this.registry.cf8b372ef5300488eb640afae81b40f20(StringTable.ReadString(113), new FieldValueGetter(this.GetProcessId));
            this.registry.cf8b372ef5300488eb640afae81b40f20(StringTable.ReadString(128), new FieldValueGetter(this.GetEntryType));
            this.registry.cf8b372ef5300488eb640afae81b40f20(StringTable.ReadString(137), new FieldValueGetter(this.GetData));
        }

        private string GetData(string format) => entry.data.cca27b1cfaa2a20cb3deb6efed5c331ca(entry, format);

        private string GetAppName(string format) => entry.appName;
        private string GetHostName(string format) => entry.hostName;

        /// <summary>
        /// A null or empty format uses the default DateTime text. Otherwise the format is passed to
        /// DateTime.ToString and must be a valid date format string.
        /// </summary>
        private string GetTimeStamp(string format)
        {
            if (string.IsNullOrEmpty(format))
                return entry.timeStamp.ToString();
            else
                return entry.timeStamp.ToString(format);
        }

        private string GetTitle(string format) => entry.title;
        private string GetLevel(string format) => entry.level.ToString();
        /// <summary>
        /// This is the same level text as GetLevel, converted to upper case with the current
        /// culture.
        /// </summary>
        private string GetLevelUpper(string format) => entry.level.ToString().ToUpper();
        private string GetSessionName(string format) => entry.sessionName;
        private string GetThreadId(string format) => entry.threadId.ToString();
        private string GetProcessId(string format) => entry.processId.ToString();
        private string GetEntryType(string format) => entry.entryType.ToString();

        internal string FormatEntry(LogicNP.CryptoLogger.LogEntry logEntry)
        {

            try
            {
                // The entry must be stored before the template is filled, because the getters read
                // this field and not a parameter. The entry stays referenced after the call
                // returns.
                this.entry = logEntry;
                return this.registry.c408445870147933025bb132a303a8291(this.encodedText);
            }
            catch
            {
            }

            // Any exception while filling the template gives an empty string instead of
            // propagating, so a bad format or a missing field produces blank output.
            return string.Empty;

        }

    }


}
