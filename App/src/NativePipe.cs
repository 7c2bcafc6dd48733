/*
 * Win32 declarations for named pipes: constants, kernel32 P/Invoke signatures and a helper that
 * turns an error code into system message text. The calls return raw handles and int or bool
 * results. Functions declared with SetLastError leave their failure code for
 * Marshal.GetLastWin32Error, and callers can pass that code to GetErrorMessage. The unsafe entries
 * take NativeOverlapped pointers for asynchronous connects and reads.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;

namespace App
{
	class NativePipe
	{
		//      Declared DWORDS
		internal const uint PipeAccessDuplex = 3;
		/// <summary>
		/// Needed on the pipe handle for ConnectNamedPipe and ReadFile to run overlapped through a
		/// NativeOverlapped pointer; without it those calls complete synchronously.
		/// </summary>
		internal const uint FileFlagOverlapped = 0x40000000;
		internal const int PipeReadModeMessage = 0x00000002;
		internal const int PipeTypeMessage = 0x00000004;
		internal const uint GenericRead = 0x80000000;
		internal const uint GenericWrite = 0x40000000;
		internal const uint OpenExisting = 3u;
		/// <summary>
		/// Win32 ERROR_PIPE_CONNECTED: a client connected before ConnectNamedPipe was called, which
		/// counts as a connection, not a failure.
		/// </summary>
		internal const uint ErrorPipeConnected = 535;
		internal const uint ErrorIoPending = 997;//      Winerror.h ERROR_IO_PENDING

		//      Named pipe
		internal const string PipePathPrefix = @"\\.\pipe\";
		/// <summary>
		/// Buffer size of 4096 bytes.
		/// </summary>
		internal const int BufferSize = 0x1000;
		/// <summary>
		/// Win32 INVALID_HANDLE_VALUE, which CreateNamedPipe and CreateFile return on failure
		/// instead of zero.
		/// </summary>
		internal static readonly IntPtr InvalidHandleValue = new IntPtr(-1);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern IntPtr CreateNamedPipe(
				 string pipeName,                // pipe name 
				 uint openMode,               // pipe open mode
				 uint pipeMode,              // pipe type and read mode
				 uint maxInstances,               // max. instances
				 uint outBufferSize,               // output buffer size
				 uint inBufferSize,        // input buffer size
				 uint defaultTimeout,             // default time-out
				 IntPtr securityAttributes       // lpSecurityAttributes
				 );

		/// <summary>
		/// Returns nonzero on success. In overlapped mode, a zero result with ErrorIoPending means
		/// the connect is still running, and the NativeOverlapped memory must stay valid until it
		/// completes.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		unsafe internal static extern int ConnectNamedPipe(IntPtr pipe,
																NativeOverlapped* overlapped // overlapped struct
																);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool DisconnectNamedPipe(IntPtr pipe);

		/// <summary>
		/// With wait set to true, it blocks until the overlapped operation ends and writes the byte
		/// count to bytesTransferred.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		unsafe internal static extern int GetOverlappedResult(IntPtr handle,
										  NativeOverlapped* overlapped, ref int bytesTransferred,
										  bool wait);

		[DllImport("kernel32.dll", SetLastError = true)]
		unsafe internal static extern int WriteFile(IntPtr handle, byte* buffer, int count, out int written,
			IntPtr overlapped);

		/// <summary>
		/// With an overlapped pointer, a zero result plus ErrorIoPending means the read is pending.
		/// The buffer must stay fixed until GetOverlappedResult reports it done.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		unsafe internal static extern int ReadFile(IntPtr handle, byte* buffer, int count, out int read, NativeOverlapped* overlapped);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool CloseHandle(IntPtr handle);  // handle to object

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern IntPtr CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

		/// <summary>
		/// mode is passed by reference, for example PipeReadModeMessage to switch a client handle
		/// to message reads.
		/// </summary>
		[DllImport("kernel32.dll")]
		internal static extern bool SetNamedPipeHandleState(IntPtr pipe, ref Int32 mode, IntPtr maxCollectionCount, IntPtr collectDataTimeout);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		internal static extern int FormatMessage(int flags, IntPtr source, int messageId, int languageId,
												 StringBuilder buffer, int size, IntPtr arguments);

		internal static string GetErrorMessage(int errorCode)
		{
			StringBuilder message = new StringBuilder(512);
			// The flags are FORMAT_MESSAGE_FROM_SYSTEM (0x1000), IGNORE_INSERTS (0x200) and
			// ARGUMENT_ARRAY (0x2000); the text lands in the 512-character buffer.
			int length = NativePipe.FormatMessage(0x00001000 | 0x00000200 | 0x00002000, IntPtr.Zero, errorCode,
						   0,                     // default language
						   message, message.Capacity, IntPtr.Zero);
			// FormatMessage returns the number of characters written, or zero on failure such as
			// an unknown code, so an empty string means no text was found.
			if (length != 0)
			{
				return message.ToString();
			} 		//	if

			return string.Empty;
		}

		/// <summary>
		/// Callback receiving one message string.
		/// </summary>
		public delegate void MessageCallback(string message);
	}
}
