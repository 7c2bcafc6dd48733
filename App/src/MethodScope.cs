/*
 * Brackets a method in the log. Construction emits an EnterMethod entry for the given name and
 * level, and Dispose calls LeaveMethod with the same pair, so a using block pairs the two.
 */
using System;
using LogicNP.CryptoLogger;

namespace App
{
	class MethodScope : IDisposable
	{
		private Logger logger;
		private LogEntryLevel level;
		private string methodName;

		internal MethodScope(Logger logger, LogEntryLevel level, string	methodName)
		{
			this.logger = logger;
			this.level = level;
			this.methodName = methodName;
			LogEntry entry = new LogEntry(methodName,level,LogEntryType.EnterMethod,LogEntryData.Empty);
			logger.Emit(entry);	//	EnterMethod
		}

		void IDisposable.Dispose()
		{
			logger.LeaveMethod(methodName,level);	//	exit method
		}
	}
}
