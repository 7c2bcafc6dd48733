namespace LogicNP.CryptoLogger
{
	/// <summary>
	/// Flags to control how data is written to log output files
	/// </summary>
	[System.Flags]
	public enum BufferFlushMode 
	{
		/// <summary>
		/// Flush buffers when buffered data is larger than a specified size
		/// </summary>
		OnSizeCrossed		=	0x01,
		/// <summary>
		/// Flush buffers when a message with level cross the log buffer level
		/// </summary>
		OnLevelCrossed		=	0x02,
		/// <summary>
		/// Flush buffers when session is closed
		/// </summary>
		OnTargetClosed		=	0x04,
		/// <summary>
		/// Flush buffers based on all circumstances
		/// </summary>
		All = OnSizeCrossed | OnLevelCrossed | OnTargetClosed,
	}

	/// <summary>
	/// Log rotation policies
	/// </summary>
	public enum LogFileRotation
	{
		/// <summary>
		/// No rotation
		/// </summary>
		None,
		/// <summary>
		/// A new log file is created for every minute
		/// </summary>
		EveryMinute,
		/// <summary>
		/// A new log file is created for every hour
		/// </summary>
		EveryHour,
		/// <summary>
		/// A new log file is created for every day
		/// </summary>
		EveryDay,
		/// <summary>
		/// A new log file is created for every month
		/// </summary>
		EveryMonth
	}

	/// <summary>
	/// Log entry levels
	/// </summary>
	public enum LogEntryLevel 
	{
		/// <summary>
		/// Lowest level of verbosity that is intended for developers only
		/// </summary>
		Debug = 0,
		/// <summary>
		/// Detailed information suited for troubleshooting
		/// </summary>
		Detailed = 1,
		/// <summary>
		/// Normal information about the program's routine execution
		/// </summary>
		Normal = 2,
		/// <summary>
		/// Information about an unexpected condition that was handled by the application
		/// </summary>
		Warning = 3,
		/// <summary>
		/// Information about an error that did not cause the application to terminate
		/// </summary>
		Error = 4,
		/// <summary>
		/// Information about an error that caused the application to terminate abnormally
		/// </summary>
		Fatal = 5
	}

	/// <summary>
	/// Text format of log filters
	/// </summary>
	public enum PatternType
	{
		/// <summary>
		/// Text is matched exactly
		/// </summary>
		ExactMatch,
		/// <summary>
		/// Match if text contains the log filter
		/// </summary>
		Contains,
		/// <summary>
		/// Wild card match. '*' for multi-character match. '?' for exactly one character match.
		/// </summary>
		WildCard,
		/// <summary>
		/// Regular expression text pattern
		/// </summary>
		Regex
	}

	/// <summary>
	/// Way filter matching logic is applied to messages.
	/// </summary>
	public enum MatchMode
	{
		/// <summary>
		/// Log the log message if it matches the filter.
		/// </summary>
		Normal,
		/// <summary>
		/// Log the log message if it does not match the filter.
		/// </summary>
		Invert
	}

	/// <summary>
	/// Log file text encoding.
	/// </summary>
	public enum TextEncoding
	{
		/// <summary>
		/// UTF-8
		/// </summary>
		UTF8,
		/// <summary>
		/// UTF-16
		/// </summary>
		Unicode
	}

	/// <summary>
	/// Log file format.
	/// </summary>
	public enum OutputFormat
	{
		/// <summary>
		/// Output is in proprietary binary format to reduce logging overhead. LogReader is used to convert binary output files to easy-to-read text format.
		/// </summary>
		Binary,
		/// <summary>
		/// Output is formatted in easy-to-read text format.
		/// </summary>
		Text
	}

	/// <summary>
	/// Log entry types.
	/// </summary>
	public enum LogEntryType
	{
		/// <summary>
		/// A log entry containing string message
		/// </summary>
		Message				= 0,
		/// <summary>
		/// Entering method
		/// </summary>
		EnterMethod			= 1,
		/// <summary>
		/// Leaving method
		/// </summary>
		LeaveMethod			= 2,
		/// <summary>
		/// Clearing the console (shell output)
		/// </summary>
		ResetConsole		= 3,
		/// <summary>
		/// Text message that can cross multiple lines. Multi-line strings separated by NewLine characters are handled by LogReader.
		/// </summary>
		Text				= 4,
		/// <summary>
		/// String message
		/// </summary>
		String				= 5,
		/// <summary>
		/// Integer message
		/// </summary>
		Int					= 6,
		/// <summary>
		/// Unsigned integer message
		/// </summary>
		UInt				= 7,
		/// <summary>
		/// 16-bit integer message
		/// </summary>
		Short				= 8,
		/// <summary>
		/// Unsigned 16-bit integer message
		/// </summary>
		UShort				= 9,
		/// <summary>
		/// 64-bit integer message
		/// </summary>
		Long				= 10,
		/// <summary>
		/// Unsigned 64-bit integer message
		/// </summary>
		ULong				= 11,
		/// <summary>
		/// Boolean message
		/// </summary>
		Bool				= 12,
		/// <summary>
		/// 8-bit character message
		/// </summary>
		Char				= 13,
		/// <summary>
		/// 8-bit integer message
		/// </summary>
		Byte				= 14,
		/// <summary>
		/// Float message
		/// </summary>
		Float				= 15,
		/// <summary>
		/// Double-precision floating-point message
		/// </summary>
		Double				= 16,
		/// <summary>
		/// DateTime message
		/// </summary>
		Datetime			= 17,
		/// <summary>
		/// Byte array logging
		/// </summary>
		Buffer				= 18,
		/// <summary>
		/// Entering process
		/// </summary>
		EnterProcess		= 19,
		/// <summary>
		/// Leaving process
		/// </summary>
		LeaveProcess		= 20,
		/// <summary>
		/// Entering thread
		/// </summary>
		EnterThread			= 21,
		/// <summary>
		/// Leaving thread
		/// </summary>
		LeaveThread			= 22,
		/// <summary>
		/// Logging for a set of key/value data pairs
		/// </summary>
		Properties			= 23,
		/// <summary>
		/// Logging for assertions
		/// </summary>
		Assert				= 24,
		/// <summary>
		/// Logging for existence of an object
		/// </summary>
		Assigned			= 25,
		/// <summary>
		/// Logging of a Bitmap
		/// </summary>
		Bitmap				= 26,
		/// <summary>
		/// Logging of an Icon
		/// </summary>
		Icon				= 27,
		/// <summary>
		/// Logging of an exception
		/// </summary>
		Exception			= 28,
		/// <summary>
		/// A separator
		/// </summary>
		Separator			= 29,
		/// <summary>
		/// Logging a Collection type
		/// </summary>
		List				= 30,
		/// <summary>
		/// Logging a DataTable
		/// </summary>
		Table				= 31,
		/// <summary>
		/// Internal error message of the logger
		/// </summary>
		LoggerError			= 32,
		/// <summary>
		/// Conditional log entry
		/// </summary>
		Conditional			= 33,
		/// <summary>
		/// Last regular log entry type
		/// </summary>
		Last				= 33,
		/// <summary>
		/// Unused log type
		/// </summary>
		Unused				= 100
	}
}
