/*
 * Switches a session's level when constructed and restores the saved previous level on dispose,
 * scoping the change to a using block.
 */
using System;

using LogicNP.CryptoLogger;

namespace Logging
{
	sealed class LevelScope: IDisposable
	{
		internal LevelScope(Session session, LogEntryLevel level)
		{
			this.session = session;
			previousLevel = session.Level;
			this.session.Level = level;
		}
 
		void IDisposable.Dispose()
		{
			session.Level = previousLevel;
		}
 
		Session session;
		LogEntryLevel previousLevel;
	}
}
