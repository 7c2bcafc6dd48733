namespace LogicNP.CryptoLogger {
    using System;
    using System.IO;
    using System.Xml;
    using Logging;

    // Summary:
    //     Writes the log entries to a Stream.
    public sealed class StreamLogTarget : LogTarget {
        private Stream _stream;
        internal OutputFormat outputFormat = OutputFormat.Binary;
        // Summary:
        //     Creates a StreamLogTarget instance.
        public StreamLogTarget() {}

        /// <summary>
        /// The name holds the stream's ToString text, or NULL when no stream is assigned.
        /// </summary>
        internal override string GetDisplayName() {
            string s = "Stream:stream=";
            if (_stream != null) {
                s += _stream.ToString();
            } else {
                s += "NULL";
            }
            return s + ",format=" + outputFormat;
        }

        // Summary:
        //     The stream to which the log entries are written.
        public Stream Stream {
            get { return _stream; }
            set { _stream = value; }
        }

        /// <summary>
        /// Closing also drops the reference, so IsOpen turns false and a second call does nothing.
        /// </summary>
        public override void FinalClose() {
            if (_stream != null) {
                _stream.Close();
                _stream = null;
            }
        }

        /// <summary>
        /// The format is checked on every entry, and the stream is passed on as it is, so it has to
        /// be assigned before entries arrive.
        /// </summary>
        public override void WriteLogEntry(LogEntry le) {
            if (outputFormat == OutputFormat.Binary) {
                WriteLogEntryAsBinary(le, _stream);
            } else {
                WriteLogEntryAsText(le, _stream);
            }
        }

        /// <summary>
        /// Open only means that a stream is assigned.
        /// </summary>
        public override bool IsOpen {
            get { return _stream != null; }
        }

        // Summary:
        //     OutputFormat.Binary = Write as binary. Small, faster. Cannot be viewed with the text viewer.
        //     OutputFormat.Text = Write as text. Use more disk space. Use slower. Can be viewed with the text viewer.
        public OutputFormat OutputFormat {
            get { return outputFormat; }
            set {
                // Once the logger has started, a change is reported through OnError rather than
                // thrown, and the old format is kept.
                if (IsStarted) {
                    OwnerLogger.OnError(new Exception("The property cannot be changed after the Logger has been initialized."));
                    return;
                }
                outputFormat = value;
            }
        }

        public override void LoadSettings(XmlNode targetNode) {
            base.LoadSettings(targetNode);
            // OutputFormat
            outputFormat = XmlSettings.ReadValue(targetNode, "OutputFormat", outputFormat);
        }

        public override void SaveSettings(XmlNode targetNode) {
            base.SaveSettings(targetNode);
            XmlSettings.SetAttribute(targetNode, "OutputFormat", outputFormat);
        }

    }
}
