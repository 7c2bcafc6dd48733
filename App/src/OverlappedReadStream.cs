/*
 * Wraps the server end of one Win32 named pipe as a read-only stream. The constructor builds the
 * pipe name from string-table text plus the server and pipe name in the options, and sets up a
 * wait list of the options' stop event and readResult's completion event. StartOverlappedRead
 * creates the pipe instance once and starts an overlapped connect that signals that completion
 * event when a client arrives. Close disconnects and closes the handle, then frees the unmanaged
 * OVERLAPPED block.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace App {
    internal partial class OverlappedReadStream : System.IO.Stream {
        /// <summary>
        /// Stop event first, completion event second: WaitAny reports the lowest signalled index,
        /// so a stop wins when both are set.
        /// </summary>
        System.Threading.WaitHandle[] waitHandles;

        /// <summary>
        /// Holds the invalid value until StartOverlappedRead creates the pipe, and again after
        /// Close; both methods use it to tell whether an instance is open.
        /// </summary>
        private IntPtr              connectHandle = NativePipe.InvalidHandleValue;
        private ServerOptions       options;
        private string              connectName;

        private AsyncResult         readResult = new AsyncResult();

        /// <summary>
        /// Kept in unmanaged memory so the kernel can write to it while the connect is pending
        /// without the garbage collector moving it; it lives until Close frees it.
        /// </summary>
        unsafe private System.Threading.NativeOverlapped* 
                                    overlapped = (System.Threading.NativeOverlapped*)System.Runtime.InteropServices.Marshal.AllocCoTaskMem(
                                        System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.Threading.NativeOverlapped)) );

        internal OverlappedReadStream(ServerOptions options) {
            this.options = options;

            waitHandles = new System.Threading.WaitHandle[2];

            waitHandles[0] = options.stopEvent;
            waitHandles[1] = readResult.completedEvent;

            connectName = StringTable.ReadString(22293) + options.Server + StringTable.ReadString(22298) + options.GetPipeName();
        }

        unsafe internal System.IAsyncResult StartOverlappedRead() {
            // A repeated call while the pipe is open creates no second instance and returns the
            // same result, whose event may already be signalled.
            if (connectHandle != NativePipe.InvalidHandleValue) {
                return readResult;
            }

            // 255 is the Win32 value for unlimited instances, so several servers of this name can
            // each hold their own instance; pipe mode 0 gives byte type and byte read mode.
            connectHandle = NativePipe.CreateNamedPipe (
                connectName,
                NativePipe.PipeAccessDuplex | NativePipe.FileFlagOverlapped,
                0,
                255,
                NativePipe.BufferSize,
                NativePipe.BufferSize,
                0,
                IntPtr.Zero
            );

            if (connectHandle == NativePipe.InvalidHandleValue) {
                int error = Marshal.GetLastWin32Error();
                string errorString = NativePipe.GetErrorMessage(error);

                throw new Exception(errorString);
            }

            // The connect below signals this event when it completes, so waiting on readResult
            // means waiting for a client.
            overlapped->EventHandle = readResult.completedEvent.SafeWaitHandle.DangerousGetHandle();

            int connected = NativePipe.ConnectNamedPipe(connectHandle, overlapped); 

            // Read straight after the call, before any other interop call can replace the thread's
            // last error.
            int lastError = Marshal.GetLastWin32Error();
            string lastErrorString = NativePipe.GetErrorMessage(lastError);

            // A nonzero return is treated as failure here; the outcome of the overlapped connect
            // is taken from the last error instead.
            if (connected != 0) {
                throw new Exception(lastErrorString);
            }

            // A client that connected between CreateNamedPipe and ConnectNamedPipe produces no
            // completion, so the event is set by hand or waiters would block forever; any code
            // other than this and pending is an error.
            if (lastError == NativePipe.ErrorPipeConnected) {
                readResult.completedEvent.Set();
            } else if (lastError != NativePipe.ErrorIoPending) {
                throw new Exception(lastErrorString);
            }

            return readResult;
        }

        unsafe public override void Close() {
            if (connectHandle != NativePipe.InvalidHandleValue) {
                NativePipe.DisconnectNamedPipe(connectHandle);
                NativePipe.CloseHandle(connectHandle);

                connectHandle = NativePipe.InvalidHandleValue;
            }

            // Freed once, also for a stream whose pipe was never created; with no open handle
            // nothing writes to it any more.
            if (overlapped != null) {
                Marshal.FreeCoTaskMem((IntPtr)overlapped);
                overlapped = null;
            }
        }

        /// <summary>
        /// Only reading is offered; every seek, length, position, write and flush member below
        /// throws NotSupportedException.
        /// </summary>
        public override bool CanRead {
            get {
                return true;
            }
        }

        public override bool CanSeek {
            get {
                return false;
            }
        }

        public override bool CanWrite {
            get {
                return false;
            }
        }

        public override void Flush() {
            throw new NotSupportedException();
        }

        public override long Length {
            get { throw new NotSupportedException(); }
        }

        public override long Position {
            get {
                throw new NotSupportedException();
            }
            set {
                throw new NotSupportedException();
            }
        }

        public override long Seek(long offset, System.IO.SeekOrigin origin) {
            throw new NotSupportedException();
        }

        public override void SetLength(long value) {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count) {
            throw new NotSupportedException();
        }
    }
}
