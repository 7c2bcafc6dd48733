/*
 * Keeps the log appenders that belong to one LogManager and takes that manager's SyncRoot lock
 * around every list access. Most members catch exceptions and hand them to the manager's
 * HandleError, then return a default. Add points each appender at the same manager. Remove and
 * Clear mark appenders as not started, which keeps their state in step with the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace App
{
    public class SyncList : IEnumerable
    {
        private LogManager errorHandler;
        private List<LogAppender> appenders = new List<LogAppender>();

        internal SyncList(LogManager handler)
        {
            errorHandler = handler;
        }

        public LogAppender this[int index]
        {
            get
            {
                try
                {
                    // An out-of-range index is caught here, passed to HandleError, and the getter
                    // returns null.
                    lock (errorHandler.SyncRoot)
                    {
                        return appenders[index];
                    }
                }
                catch (Exception ex)
                {
                    errorHandler.HandleError(ex);
                }
                return null;
            }
        }

        public void Add(LogAppender appender)
        {
            try
            {
                if (appender == null)
                {
                    // This exception is caught below and sent to HandleError, so the caller never
                    // sees it. Duplicates are not checked, so one appender can be added twice.
                    throw new ArgumentNullException(StringTable.ReadString(23003));
                }
                lock (errorHandler.SyncRoot)
                {
                    appender.errorHandler = errorHandler;
                    appenders.Add(appender);
                }
            }
            catch (Exception ex)
            {
                errorHandler.HandleError(ex);
            }
        }

        public void Clear()
        {
            try
            {
                lock (errorHandler.SyncRoot)
                {
                    // The manager's ShutdownAppenders runs first. Each appender is then flagged as
                    // not started and the list is emptied, all under the same lock.
                    errorHandler.ShutdownAppenders();
                    foreach (LogAppender appender in appenders)
                    {
                        appender.isStarted = false;
                    }
                    appenders.Clear();
                }
            }
            catch (Exception ex)
            {
                errorHandler.HandleError(ex);
            }
        }

        public bool Contains(LogAppender appender)
        {
            try
            {
                lock (errorHandler.SyncRoot)
                {
                    return appenders.Contains(appender);
                }
            }
            catch (Exception ex)
            {
                errorHandler.HandleError(ex);
            }
            return false;
        }

        public int Count
        {
            get
            {
                // Unlike the other members, Count has no try/catch.
                lock (errorHandler.SyncRoot)
                {
                    return appenders.Count;
                }
            }
        }

        public bool Remove(LogAppender appender)
        {
            try
            {
                lock (errorHandler.SyncRoot)
                {
                    // IndexOf finds only the first entry, so an appender added twice keeps its
                    // second entry.
                    int index = appenders.IndexOf(appender);
                    if (index >= 0)
                    {
                        try
                        {
                            // Stop runs before removal. If Stop throws, the appender stays in the
                            // list with its flag unchanged, and false is returned.
                            appender.Stop();
                            appenders.RemoveAt(index);
                            appender.isStarted = false;
                            return true;
                        }
                        catch (Exception ex)
                        {
                            errorHandler.HandleError(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errorHandler.HandleError(ex);
            }
            return false;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (errorHandler.SyncRoot)
            {
                // The lock covers only creating the enumerator. Iteration runs outside it, and a
                // List enumerator throws if the list changes meanwhile.
                return appenders.GetEnumerator();
            }
        }
    }
}
