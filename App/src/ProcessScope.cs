/*
 * Brackets a process in the log. The constructor emits an EnterProcess entry for the given name
 * and level, and Dispose passes the same level and name to LeaveProcess, so a using block pairs
 * them.
 */
using System;
using LogicNP.CryptoLogger;

namespace App
{
	class ProcessScope : IDisposable
	{
		private Logger logger;
		private LogEntryLevel level;
		private string processName;

		internal ProcessScope(Logger logger, LogEntryLevel level,string	processName)
		{
			this.logger = logger;
			this.level = level;
			this.processName = processName;
			LogEntry entry = new LogEntry(processName,level,LogEntryType.EnterProcess,LogEntryData.Empty);
			logger.Emit(entry);	//	EnterProcess
		}

		void IDisposable.Dispose()
		{
			logger.LeaveProcess(level,processName);	//	leave process
		}
	}
}
