/*
 * Writes an EnterThread entry when constructed and calls the session's LogLeaveThread with the
 * same level and name on dispose, bracketing a using block.
 */
using System;

using LogicNP.CryptoLogger;

namespace Logging
{
	sealed class ThreadScope: IDisposable
	{
		internal ThreadScope(Session session, LogEntryLevel level, string threadName)
		{
			this.session = session;
			this.level = level;
			this.threadName = threadName;

			LogEntry entry = new LogEntry(threadName, level, LogEntryType.EnterThread, LogEntryData.Default);

			session.WriteEntry(entry);
		}

		void IDisposable.Dispose()
		{
			session.LogLeaveThread(level, threadName);
		}

		Session session;
		LogEntryLevel level;
		string threadName;
	}
}
