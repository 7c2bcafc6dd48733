/*
 * Brackets a thread in the log. The constructor emits an EnterThread entry for the given name and
 * level, and Dispose passes the same level and name to LeaveThread.
 */
using System;
using LogicNP.CryptoLogger;

namespace App
{
	class ThreadScope : IDisposable
	{
		private Logger logger;
		private LogEntryLevel level;
		private string threadName;

		internal ThreadScope(Logger logger,LogEntryLevel level,string	threadName)
		{
			this.logger = logger;
			this.level = level;
			this.threadName = threadName;
			LogEntry entry = new LogEntry(threadName,level,LogEntryType.EnterThread,LogEntryData.Empty);
			logger.Emit(entry);
		}

		void IDisposable.Dispose()
		{
			logger.LeaveThread(level,threadName);	//	stop thread
		}
	}
}
