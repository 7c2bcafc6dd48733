/*
 * Polls one file on a thread-pool timer and calls the handler with the path whenever the file's
 * last write time moves past the last value seen. The constructor records a starting time, so only
 * writes after construction are reported. Timer callbacks and Dispose share syncRoot, which keeps
 * the compare-and-update step and timer teardown from overlapping. Read failures give
 * DateTime.MinValue and are never reported.
 */
namespace Logging {
    using System;
    using System.IO;
    using System.Threading;

    // Summary:
    //     Polls a file at a fixed interval and reports when its last write time changes.
    internal sealed class FileWatcher : IDisposable {
        private string path;
        private DateTime lastWriteTime;
        private object syncRoot;
        private Timer timer;
        private FileNameHandler handler;

        public FileWatcher(FileNameHandler handler, string path, int interval) {
            this.handler = handler;
            syncRoot = new object();
            this.path = path;
            // The starting time is read before the timer exists, so a file that is already present
            // is not reported on the first tick.
            lastWriteTime = GetLastWriteTime(path);
            // The first callback fires after interval milliseconds, then again every interval
            // milliseconds.
            timer = new Timer(new TimerCallback(OnTimer), null, interval, interval);
        }

        private void OnTimer(object state) {
            try {
                DateTime current = GetLastWriteTime(path);
                lock (syncRoot) {
                    // Strict greater-than: equal times, older times and MinValue from a failed
                    // read are all ignored.
                    if (current > lastWriteTime) {
                        lastWriteTime = current;
                        handler.Invoke(path);
                    }
                }
            } catch {
            }
        }

        public void Dispose() {
            try {
                lock (syncRoot) {
                    if (timer != null) {
                        timer.Dispose();
                        timer = null;
                    }
                }
            } catch {
            }
        }

        private DateTime GetLastWriteTime(string fileName) {
            try {
                FileInfo info = new FileInfo(fileName);
                return info.LastWriteTime;
            } catch {
            }
            return DateTime.MinValue;
        }
    }
}
