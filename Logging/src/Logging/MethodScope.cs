/*
 * Writes an EnterMethod entry when constructed and calls the session's LogLeaveMethod with the
 * same name and level on dispose, bracketing a using block.
 */
using System;

using LogicNP.CryptoLogger;

namespace Logging
{
	sealed class MethodScope: IDisposable
	{
		internal MethodScope(Session session, LogEntryLevel level, string methodName)
		{
			this.session = session;
			this.level = level;
			this.methodName = methodName;

			LogEntry entry = new LogEntry(methodName, level, LogEntryType.EnterMethod, LogEntryData.Default);

			session.WriteEntry(entry);
		}

		void IDisposable.Dispose()
		{
			session.LogLeaveMethod(methodName, level);
		}

		Session session;
		LogEntryLevel level;
		string methodName;
	}
}
