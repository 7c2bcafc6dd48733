using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace App {
    internal partial class OverlappedReadStream {
        /// <summary>
        /// An overlapped read on the connected pipe. It signals the same event as the connect, and
        /// waits on it together with the stop event, so a stop ends a blocked read with an
        /// exception.
        /// </summary>
        unsafe public override int Read(byte[] buffer, int offset, int count) {
            int read = 0;
            readResult.completedEvent.Reset();
            fixed (byte* bytes = buffer) {
                if (NativePipe.ReadFile(connectHandle, bytes + offset, count, out read, overlapped) == 0) {
                    int error = Marshal.GetLastWin32Error();
                    if (error != NativePipe.ErrorIoPending) {
                        throw new Exception(NativePipe.GetErrorMessage(error));
                    }
                    if (WaitHandle.WaitAny(waitHandles) == 0) {
                        throw new Exception(StringTable.ReadString(24760));
                    }
                    if (NativePipe.GetOverlappedResult(connectHandle, overlapped, ref read, false) == 0) {
                        throw new Exception(NativePipe.GetErrorMessage(Marshal.GetLastWin32Error()));
                    }
                }
            }
            return read;
        }
    }
}
