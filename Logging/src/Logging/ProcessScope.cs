/*
 * Writes an EnterProcess entry when constructed and calls the session's LogLeaveProcess with the
 * same level and name on dispose, bracketing a using block.
 */
using System;

using LogicNP.CryptoLogger;

namespace Logging
{
	sealed class ProcessScope: IDisposable
	{
		internal ProcessScope(Session session, LogEntryLevel level, string processName)
		{
			this.session = session;
			this.level = level;
			this.processName = processName;

			LogEntry entry = new LogEntry(processName, level, LogEntryType.EnterProcess, LogEntryData.Default);

			session.WriteEntry(entry);
		}

		void IDisposable.Dispose()
		{
			session.LogLeaveProcess(level, processName);
		}

		Session session;
		LogEntryLevel level;
		string processName;
	}
}
