using System;
using LogicNP.CryptoLogger;

namespace App
{
	/// <summary>
	/// Sets the logger's minimum level on construction and puts the earlier level back on Dispose,
	/// so use it in a using block.
	/// </summary>
	class LevelScope : IDisposable
	{
		private Logger logger;
		private LogEntryLevel previousLevel;

		internal LevelScope(Logger logger, LogEntryLevel level)
		{
			this.logger = logger;
			// Read before the set below, or the level restored on Dispose would be the new one.
			previousLevel = logger.MinimumLevel;	//	get current log level
			this.logger.SetMinimumLevel(level);	//	set new log level
		}

		void IDisposable.Dispose()
		{
			logger.SetMinimumLevel(previousLevel);	//	restore previous log level
		}
	}
}
