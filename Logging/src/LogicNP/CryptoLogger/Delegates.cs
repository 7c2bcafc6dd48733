using System;

namespace LogicNP.CryptoLogger
{
	/// <summary>
	/// Attach to LogTarget's ErrorHandler to handle errors for each target.
	/// </summary>
	public delegate void ErrorHandler(Exception ex);

	/// <summary>
	/// Attach to LogTarget's WriteLogEntry to write log entry to a target.
	/// </summary>
	public delegate void WriteLogEntryHandler(LogEntry le);

	/// <summary>
	/// Decides whether to filter out a log entry.
	/// </summary>
	public delegate bool FilterLogEntryHandler(LogEntry le);
}
