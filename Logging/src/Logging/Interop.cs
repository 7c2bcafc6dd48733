/*
 * Declares the kernel32 imports and constants needed to create, connect, read, write and close
 * named pipes, and to poll overlapped operations. Handles are raw IntPtr values passed straight to
 * native calls, so callers must close them with CloseHandle themselves. Byte buffers and
 * NativeOverlapped structures are passed as pointers, so they must stay fixed while a call uses
 * them. The namespace also defines two callback delegates and a byte-sized flag set.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace Logging
{
	delegate void FileNameHandler(string filename);
	delegate string PlaceholderResolver(string placeholder);

	[Flags]
	enum LogEntryFlags: byte {
		None = 0,
		Primary = 1,
		Secondary = 2,
		Tertiary = 4,
		/// <summary>
		/// HasData and HasTitle are aliases for the Primary and Secondary bits, so testing either
		/// name checks the same bit.
		/// </summary>
		HasData = Primary,
		HasTitle = Secondary,
	}
}

namespace Logging
{
	/// <summary>
	/// unsafe is required because ConnectNamedPipe, ReadFile, WriteFile and GetOverlappedResult
	/// take raw pointers.
	/// </summary>
	unsafe sealed class NativePipeMethods
	{
		public delegate void LogMessageHandler(string message);

		internal const uint DuplexAccess      = 3;
		internal const uint GenericWrite = 0x40000000;
		internal const int  ReadModeMessage              = 0x2;
		internal const int  TypeMessage            = 0x4;
		internal const uint GenericRead = 0x80000000;
		internal const uint WriteAccess = 0x40000000;
		internal const uint OpenExisting       = 3;
		internal const uint ErrorPipeConnected = 535;
		internal const uint ErrorIoPending = 997;
		/// <summary>
		/// Pipe names are paths on the local machine and need this prefix before they are passed to
		/// CreateNamedPipe or CreateFile.
		/// </summary>
		internal const string PipeNamePrefix = @"\\.\pipe\";
		internal const int BufferSize = 4096;
		/// <summary>
		/// CreateNamedPipe and CreateFile signal failure with this value, not with IntPtr.Zero.
		/// </summary>
		internal static readonly IntPtr InvalidHandleValue = new IntPtr(-1);

		[DllImport("kernel32.dll", SetLastError=true)]
		internal static extern IntPtr CreateNamedPipe(string pipeName, uint openMode, uint pipeMode, uint maxInstances, uint outBufferSize, uint inBufferSize, uint defaultTimeout, IntPtr securityAttributes);

		/// <summary>
		/// With an overlapped pointer, a zero return with last error ErrorIoPending means the
		/// connect is still pending, and ErrorPipeConnected means a client connected before the
		/// call.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError=true)]
		internal static extern int ConnectNamedPipe(IntPtr pipe, NativeOverlapped* overlapped);

		[DllImport("kernel32.dll", SetLastError=true)]
		internal static extern bool DisconnectNamedPipe(IntPtr pipe);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool CloseHandle(IntPtr handle);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern IntPtr CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

		/// <summary>
		/// No SetLastError here, so GetLastWin32Error after a failure does not describe this call.
		/// </summary>
		[DllImport("kernel32.dll")]
		internal static extern bool SetNamedPipeHandleState(IntPtr pipe, ref int mode, IntPtr maxCollectionCount, IntPtr collectDataTimeout);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern int GetOverlappedResult(IntPtr handle, NativeOverlapped* overlapped, ref int bytesTransferred, bool wait);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		internal static extern int FormatMessage(int flags, IntPtr source, int messageId, int languageId, StringBuilder buffer, int size, IntPtr arguments);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern int WriteFile(IntPtr handle, byte *buffer, int count, out int written, IntPtr overlapped);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern int ReadFile(IntPtr handle, byte* buffer, int count, out int read, NativeOverlapped* overlapped);

		/// <summary>
		/// Returns the system text for a Win32 error code, or an empty string when FormatMessage
		/// writes nothing, so the result is never null.
		/// </summary>
		internal static string GetErrorMessage(int errorCode)
		{
			StringBuilder buffer = new StringBuilder(512);
			int length = FormatMessage(0x3200, IntPtr.Zero, errorCode, 0, buffer, buffer.Capacity, IntPtr.Zero);
			if (length != 0)
				return buffer.ToString();
			else
				return string.Empty;
		}
	}
}
