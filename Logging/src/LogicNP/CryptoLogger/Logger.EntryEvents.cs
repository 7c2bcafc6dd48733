/*
 * Exposes two per-entry hooks on the logger. FilterLogEntry handlers can veto an entry before any
 * filter or target sees it, and WriteLogEntry handlers are told about an entry after the targets
 * have written it. Exceptions thrown by handlers never reach the caller.
 */
using System.Runtime.CompilerServices;

namespace LogicNP.CryptoLogger
{
    public sealed partial class Logger
    {
        private WriteLogEntryHandler writeLogEntryHandler;
        private FilterLogEntryHandler filterLogEntryHandler;

        public event WriteLogEntryHandler WriteLogEntry
        {
            // Synchronized accessors lock on the logger instance while the delegate is combined or
            // removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.writeLogEntryHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.writeLogEntryHandler -= value;
            }
        }

        internal void OnWriteLogEntry(LogEntry log)
        {
            try
            {
                if(writeLogEntryHandler != null)
                    this.writeLogEntryHandler(log);
            }
            catch
            {
            }
        }

        public event FilterLogEntryHandler FilterLogEntry
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.filterLogEntryHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.filterLogEntryHandler -= value;
            }
        }

        internal bool ShouldFilter(LogEntry log)
        {
            try
            {
                // With several handlers, only the last handler's return value counts. If there is
                // no handler, or a handler throws, the entry is kept.
                if(filterLogEntryHandler != null)
                    return filterLogEntryHandler(log);
            }
            catch
            {
            }
            return false;
        }
    }
}
