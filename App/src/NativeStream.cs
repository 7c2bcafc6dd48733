using System;
using System.IO;
using System.Runtime.InteropServices;

namespace App
{
    /// <summary>
    /// The client end of the viewer's named pipe, written by a StorageItem. The pipe is named from
    /// the item's server (label) and pipe name (location) the same way the viewer names the pipes
    /// it serves.
    /// </summary>
    internal class NativeStream : WriteOnlyStream
    {
        internal IntPtr handle = NativePipe.InvalidHandleValue;
        private StorageItem owner;

        internal NativeStream(StorageItem owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// False while no viewer serves the pipe; the appender then tries again later.
        /// </summary>
        internal bool OnInitialize()
        {
            if (handle == NativePipe.InvalidHandleValue)
            {
                string name = StringTable.ReadString(22293) + owner.label + StringTable.ReadString(22298) + owner.location;
                handle = NativePipe.CreateFile(name, NativePipe.GenericWrite, 0, IntPtr.Zero, NativePipe.OpenExisting, 0, IntPtr.Zero);
            }
            return handle != NativePipe.InvalidHandleValue;
        }

        public override void Close()
        {
            if (handle != NativePipe.InvalidHandleValue)
            {
                NativePipe.CloseHandle(handle);
                handle = NativePipe.InvalidHandleValue;
            }
        }

        unsafe public override void Write(byte[] buffer, int offset, int count)
        {
            int written;
            fixed (byte* bytes = buffer)
            {
                if (NativePipe.WriteFile(handle, bytes + offset, count, out written, IntPtr.Zero) == 0)
                    throw new Exception(NativePipe.GetErrorMessage(Marshal.GetLastWin32Error()));
            }
        }
    }
}
