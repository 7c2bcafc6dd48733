/*
 * Runs an accept loop on its own thread. Each pass asks the host options for a new reader, opens
 * it, and waits for either the stop event or the open to complete. A completed open gets its own
 * thread, which reads log entries and posts each one to the form through BeginInvoke. Closing sets
 * the stop event, joins the loop thread, then every session thread, and only then closes the
 * event. On any exception the loop stops listening and posts an error report that names the
 * options to the form.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace App {
    internal class HostConnection : WorkerBase {
        internal MainForm Form;
        private HostOptions options;
        private List<Thread> sessionThreads = new List<Thread>();

        internal Thread WorkerThread;

        internal HostConnection( MainForm form, HostOptions options ) {
            this.options = options;
            Form = form;
        }

        internal override void Start() {
            WorkerThread = new Thread( new ThreadStart( Run ) );
            WorkerThread.Start();
        }

        internal void Run() {
            try {
                for ( ;;) {
                    ContentReader reader = options.CreateReader();

                    IAsyncResult result = reader.Open();

                    WaitHandle[] handles;
                    handles = new WaitHandle[] {
                        options.stopEvent,
                        result.AsyncWaitHandle
                    };

                    // When both handles are signalled, WaitAny returns the lower index, so stop
                    // takes priority over a pending connection.
                    int index = WaitHandle.WaitAny( handles );
                    if ( index == 0 ) {
                        break;
                    }

                    if ( index == 1 ) {
                        Thread thread = new Thread( new ParameterizedThreadStart( HandleSession ) );
                        sessionThreads.Add( thread );
                        thread.Start( reader );
                    }
                }

                // Reached only through the stop break; stopping here makes a later CreateReader
                // start a new listener.
                options.StopListening();
            } catch ( Exception ex ) {
                options.StopListening();
                Form.BeginInvoke( Form.errorReportHandler, new object[] { ex, StringTable.ReadString(24820) + options.ToString() } );
            }

        }

        internal override void Close() {
            options.stopEvent.Set();

            // Run is joined first: until it ends it may add and start a session thread, and
            // joining a thread while it starts crashes Mono.
            WorkerThread.Join();

            foreach ( Thread thread in sessionThreads ) {
                thread.Join();
            }

            // Closed last, after no thread can still be waiting on it.
            options.stopEvent.Close();
        }

        internal void HandleSession( object state ) {
            ContentReader reader = state as ContentReader;

            try {
                reader.IsAvailable();
                // The loop has no normal exit: it ends when a read or deserialize throws, for
                // example when the client disconnects, and the empty catch lets the reader still
                // be closed.
                for ( ;;) {
                    LogEntry entry = new LogEntry();
                    reader.ReadContent( entry );
                    Form.BeginInvoke( Form.entryHandler, new object[] { entry } );
                }
            } catch ( Exception ) {
            }

            reader.Close();
        }
    }
}
