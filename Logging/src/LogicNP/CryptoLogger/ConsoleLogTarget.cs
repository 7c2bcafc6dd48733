using System;
using System.IO;
using System.Xml;

namespace LogicNP.CryptoLogger {
	/// <summary>
	/// ConsoleLogTarget is a log target that writes log entries to the Console window of a Windows command
	/// prompt window. Logging to the console can be useful for simple console applications or when debugging
	/// a process that has no other user interface in your deployment. In some situations, you can redirect
	/// the console output stream output to a file using operating system shell commands.
	/// </summary>
	public sealed class ConsoleLogTarget : LogTarget {	
		/// <summary>
		/// Constructs a new ConsoleLogTarget. By default, log entry output is written to the Console.Out TextWriter.
		/// </summary>
		public ConsoleLogTarget() : base() { }		

		private const bool DefaultWriteToError = false;

		private bool fWriteToError = DefaultWriteToError;

		/// <summary>
		/// If true, writes to the console error stream.
		/// </summary>
		public bool WriteToError {
			get { return fWriteToError; }
			set { fWriteToError = value; }
		}

		/// <summary>
		/// Internal method that actually sends the log entries to the output stream.
		/// </summary>
		/// <param name="le">LogEntry info.</param>
		public override void WriteLogEntry(LogEntry le) {
			// The entry is formatted once per call, whichever stream is chosen, and is written
			// with Write rather than WriteLine, so any line break must come from
			// FormatLogEntryAsText.
			if (fWriteToError)
				Console.Error.Write (FormatLogEntryAsText(le));
			else
				Console.Write (FormatLogEntryAsText(le));
        }

		/// <summary>
		/// Loads log target specific settings from the XML node.
		/// </summary>
		/// <param name="targetNode">XML node that contain target specific settings.</param>
		public override void LoadSettings (XmlNode targetNode) {
			base.LoadSettings (targetNode);
			// The base settings are loaded first. The current field value is the fallback, so a
			// missing "WriteToError" setting keeps whatever was set before loading.
			fWriteToError = Logging.XmlSettings.ReadValue(targetNode, "WriteToError", fWriteToError);
		}

		/// <summary>
		/// Saves log target specific settings to the XML node.
		/// </summary>
		public override void SaveSettings (XmlNode targetNode) {
			base.SaveSettings (targetNode);
			Logging.XmlSettings.SetAttribute(targetNode, "WriteToError", fWriteToError);
		}
	}
}
