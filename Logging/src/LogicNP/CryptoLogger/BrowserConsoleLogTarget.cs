using System;
using System.Windows.Browser;
using System.Windows.Threading;
using App.Logging;

namespace LogicNP.CryptoLogger {
	/// <summary>
	/// BrowserConsoleLogTarget is a log target that writes log entries to the script console of the hosting browser.
	/// </summary>
	public sealed class BrowserConsoleLogTarget : LogTarget {
		private static Dispatcher dispatcher;

		static BrowserConsoleLogTarget() {
			dispatcher = System.Windows.Deployment.Current.Dispatcher;
		}

		/// <summary>
		/// Construct a new BrowserConsoleLogTarget.
		/// </summary>
		public BrowserConsoleLogTarget() : base() { }

		private ScriptObject fConsole;
		private bool consoleChecked;

		/// <summary>
		/// Internal method that actually sends the log entries to the output stream.
		/// </summary>
		/// <param name="le">LogEntry info.</param>
		public override void WriteLogEntry(LogEntry le) {
			// Script objects may only be touched on the UI thread. Calls from other threads are
			// queued there, and without a dispatcher the entry is dropped.
			if (dispatcher != null) {
				if (dispatcher.CheckAccess())
					LogToConsole(le);
				else
					dispatcher.BeginInvoke(() => LogToConsole(le));
			}
		}

		private void CheckConsole() {
			// The probe runs only once per target. If it finds no console, fConsole stays null and
			// later entries are silently skipped.
			if (!consoleChecked) {
				consoleChecked = true;
				HtmlWindow window = HtmlPage.Window;
				Object isDebug = window.Eval(StringTable.ReadString(5669));

				// Only an actual script Boolean true enables the console. Any other result,
				// including null, leaves it off.
				if (isDebug is Boolean && ((Boolean)isDebug))
					fConsole = window.Eval ("console") as ScriptObject;
			}
		}

		private void LogToConsole(LogEntry le) {
			// Every script-bridge failure is swallowed so that logging never throws into the
			// caller.
			try {
				CheckConsole ();
				if (fConsole != null) {
					fConsole.Invoke ("log", FormatLogEntryAsText(le));
				}
			}
			catch {
			}
		}
	}
}
