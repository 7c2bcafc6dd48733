/*
 * Holds a list of LogFilter2 objects and guards every access with the owning LogManager's
 * SyncRoot, so it shares one lock with the manager. The indexer, Add and Remove catch their
 * exceptions, pass them to the manager's HandleError, and return null, nothing or false instead.
 * Clear, Contains and Count do no such handling. The list keeps insertion order and accepts
 * duplicates.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace App
{
    public class LogEntryCollection : IEnumerable
    {
        LogManager errorSink;
        List<LogFilter2> filters = new List<LogFilter2>();

        internal LogEntryCollection(LogManager sink)
        {
            errorSink = sink;
        }

        public LogFilter2 this[int index]
        {
            get
            {
                try
                {
                    // An index out of range reaches HandleError, and the getter then returns null.
                    lock (this.errorSink.SyncRoot)
                        return filters[index];
                }
                catch (Exception ex)
                {
                    errorSink.HandleError(ex);
                }
                return null;
            }
        }

        public void Add(LogFilter2 filter)
        {
            try
            {
                // A null filter is rejected by throwing, but the catch below passes the exception
                // to HandleError, so the caller sees no exception and nothing is added.
                if (filter == null)
                    throw new ArgumentNullException(StringTable.ReadString(16852));
                lock (errorSink.SyncRoot)
                    filters.Add(filter);
            }
            catch (Exception ex)
            {
                errorSink.HandleError(ex);
            }
        }

        public void Clear()
        {
            lock (errorSink.SyncRoot)
                filters.Clear();
        }

        public bool Contains(LogFilter2 filter)
        {
            lock (errorSink.SyncRoot)
                return filters.Contains(filter);
        }

        public int Count
        {
            get
            {
                lock (errorSink.SyncRoot)
                    return filters.Count;
            }
        }

        public bool Remove(LogFilter2 filter)
        {
            try
            {
                // List.Remove drops only the first matching entry and returns false when there is
                // none.
                lock (errorSink.SyncRoot)
                    return filters.Remove(filter);
            }
            catch (Exception ex)
            {
                errorSink.HandleError(ex);
            }
            return false;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            IEnumerator enumerator;

            // Only obtaining the enumerator happens under the lock; the caller's iteration runs
            // after the lock is released.
            lock (errorSink.SyncRoot)
                enumerator = filters.GetEnumerator();

            return enumerator;
        }
    }
}
