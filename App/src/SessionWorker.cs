/*
 * Runs a background accept loop that keeps five pipe readers waiting for clients and gives each
 * connected reader its own receive thread. Received log entries and any accept-loop failure are
 * posted to the owner form with BeginInvoke, so they are handled on the form's thread. The
 * options' stop event ends the accept loop, and Close sets it and then joins every thread the
 * worker started.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace App {
    internal class SessionWorker : WorkerBase {
        internal MainForm                               Owner;

        private ServerOptions                           options;

        internal Thread                                 WorkerThread;
        private List<Thread>                            processThreads = new List<Thread>();

        internal SessionWorker(MainForm owner, ServerOptions options) {

            this.options = options;
            this.Owner = owner;
        }

        internal override void Start() {
            WorkerThread = new Thread(new ThreadStart(AcceptLoop));
            WorkerThread.Start();
        }

        /// <summary>
        /// Each pass tops the list up to five readers, rebuilds the wait array and waits; a
        /// signalled reader goes to a new thread and leaves the list. Example: WaitAny returns 3,
        /// so streams[2] is started and removed, the later readers shift down one place, and the
        /// next pass appends one fresh reader and refills slots 1 to 5 in the new order.
        /// </summary>
        internal void AcceptLoop() {
            try {
                int numberOfThreads = 5;
                int totalNumberOfHandles = numberOfThreads + 1; // One reader helper

                WaitHandle[] waitHandles = new WaitHandle[totalNumberOfHandles];
                waitHandles[0] = options.stopEvent;

                List<ContentReader> streams = new List<ContentReader>();

                while (true) {
                    int handleCount = streams.Count;

                    while (handleCount < numberOfThreads) {
                        ContentReader stream = options.CreateProcessingThreadStream();

                        streams.Add(stream);
                        handleCount++;
                    }

                    for (int i = 0; i < numberOfThreads; i++) {
                        // Open runs on every reader on every pass, including readers still pending
                        // from earlier passes, so it must accept repeated calls.
                        IAsyncResult asyncResult = streams[i].Open();

                        waitHandles[i + 1] = asyncResult.AsyncWaitHandle;
                    }

                    int pos = WaitHandle.WaitAny(waitHandles);

                    // Only the readers still waiting are closed here; readers already handed off
                    // are closed by their own threads.
                    if (pos == 0) {
                        foreach (ContentReader stream in streams) {
                            stream.Close();
                        }

                        break;
                    }

                    if (pos > totalNumberOfHandles) {
                        continue;
                    }

                    Thread threadProc = new Thread(new ParameterizedThreadStart(ReceiveLoop));
                    processThreads.Add(threadProc);

                    threadProc.Start(streams[pos - 1]);
                    // Removed only after Start has received the reader, so pos - 1 still points at
                    // it.
                    streams.RemoveAt(pos - 1);
                }
            } catch (Exception ex) {
                object[] progressData = new object[2];

                progressData[0] = ex;
                progressData[1] = StringTable.ReadString(25116) + options.ToString();

                Owner.BeginInvoke(Owner.errorReportHandler, progressData);
            }
        }

        internal void ReceiveLoop(object threadStreamArg) {
            try {
                ContentReader threadStream = threadStreamArg as ContentReader;

                threadStream.IsAvailable();

                try {
                    while (true) {
                        // A fresh entry each time, because the previous one may still be queued
                        // for the form.
                        LogEntry entry = new LogEntry();

                        // The loop has no other exit: it runs until ReadContent throws, and that
                        // exception is swallowed so the reader still gets closed.
                        threadStream.ReadContent(entry);

                        Owner.BeginInvoke(Owner.entryHandler, new object[] { entry });
                    }
                } catch {
                }

                threadStream.Close();
            } catch {
            }
        }

        internal override void Close() {
            // The stop event itself is closed only after every thread has ended, because the
            // accept loop waits on it.
            options.stopEvent.Set();

            // The accept loop is joined first: until it ends it may add and start a reader thread.
            WorkerThread.Join();

            foreach (Thread threadProc in processThreads) {
                threadProc.Join();
            }

            options.stopEvent.Close();
        }
    }
}
