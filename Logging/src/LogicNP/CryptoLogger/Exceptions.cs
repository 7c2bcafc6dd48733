using System;

namespace LogicNP.CryptoLogger
{
	/// <summary>
	/// Thrown when a log target has thrown an exception.
	/// </summary>
	public sealed class LogTargetException: Exception
	{
		internal LogTargetException(LogTarget LogTarget, string error, Exception InnerException): base(error, InnerException)
		{
			logTarget = LogTarget;
		}

		/// <summary>
		/// Log target that caused the error
		/// </summary>
		public LogTarget LogTarget
		{
			get
			{
				return logTarget;
			}
		}

		/// <summary>
		/// Never throws while building the message; a failing display name leaves the message
		/// empty.
		/// </summary>
		internal static LogTargetException Create(LogTarget target, Exception exception)
		{
			string message = "";

			// Anything thrown here is swallowed so that reporting one failure cannot raise
			// another.
			try
			{
				message = target.GetDisplayName() + " has thrown the following exception:\n";
				// A null inner exception leaves only the target's name and the heading line.
				if (exception != null) message += exception.Message;
			}
			catch
			{
			}

			return new LogTargetException(target, message, exception);
		}

		internal LogTarget logTarget;
	}

	/// <summary>
	/// Thrown when an error occurs when loading settings from XML file.
	/// </summary>
	public sealed class LoadSettingsException: Exception
	{
		internal LoadSettingsException(string SettingsFile, int SettingsFileWatchPeriod, string error, Exception InnerException): base(error, InnerException)
		{
			settingsFile = SettingsFile;
			settingsFileWatchPeriod = SettingsFileWatchPeriod;
		}

		/// <summary>
		/// Settings File
		/// </summary>
		public string SettingsFile
		{
			get
			{
				return settingsFile;
			}
		}

		/// <summary>
		/// Settings file watch period
		/// </summary>
		public int SettingsFileWatchPeriod
		{
			get
			{
				return settingsFileWatchPeriod;
			}
		}

		/// <summary>
		/// Keeps the file and watch period so a handler can see which settings load failed.
		/// </summary>
		internal static LoadSettingsException Create(string file, int watchPeriod, Exception exception)
		{
			string message = "";

			try
			{
				// A null exception throws here and is caught, which leaves the message empty.
				message = "An exception has occured while loading settings from '" + file + "':\n" + exception.Message;
			}
			catch
			{
			}

			return new LoadSettingsException(file, watchPeriod, message, exception);
		}

		internal string settingsFile;
		internal int settingsFileWatchPeriod;
	}
}
