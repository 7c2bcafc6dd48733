/*
 * Polls a file's last write time on a thread-pool timer and calls the handler with the path
 * whenever that time moves past the last one seen. The constructor records the starting time, so
 * the file's existing state never triggers a call. A lock keeps the compare-and-update step atomic
 * across overlapping ticks and against Dispose.
 */
using System;
using System.IO;
using System.Threading;

namespace App
{
    internal class FileWatcher : IDisposable
    {
        private string fileName;
        private DateTime lastMod;
        private object syncLock;
        private Timer timer;
        private FileNameHandler changedHandler;
        public FileWatcher(FileNameHandler handler, string path, int interval)
        {
            changedHandler = handler;
            syncLock = new object();

            fileName = path;
            // Any failure reading the time becomes DateTime.MinValue, so a file that is unreadable
            // at first still triggers once it can be read.
            lastMod = GetFileModification(path);
            // The first tick comes after one interval in milliseconds, and ticks then repeat at
            // that interval.
            timer = new Timer(new TimerCallback(TimerElapsed), null, interval, interval);
        }

        void TimerElapsed(object state)
        {
            try
            {
                DateTime newDate = GetFileModification(fileName);
                lock (syncLock)
                {
                    // Only a later time counts, so a file whose write time moves backward is never
                    // reported.
                    if (newDate > lastMod)
                    {
                        lastMod = newDate;
                        // Runs on a timer thread while holding the lock; any exception it throws
                        // is swallowed.
                        changedHandler(fileName);
                    }
                }
            }
            catch
            {
            }
        }

        public void Dispose()
        {
            try
            {
                lock (syncLock)
                {
                    if (timer != null)
                    {
                        timer.Dispose();
                        timer = null;
                    }
                }
            }
            catch
            {
            }
        }

        private DateTime GetFileModification(string path)
        {
            try
            {
                FileInfo fi = new FileInfo(path);
                return fi.LastWriteTime;
            }
            catch
            {
            }
            return DateTime.MinValue;
        }
    }
}
