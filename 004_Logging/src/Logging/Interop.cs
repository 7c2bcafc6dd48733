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
	enum PipeOptions: byte {
		None = 0,
		Primary = 1,
		Secondary = 2,
		Tertiary = 4,
		HasData = Primary,
		HasTitle = Secondary,
	}
}

namespace Logging
{
	unsafe sealed class NativePipeMethods
	{
		public delegate void LogMessageHandler(string message);

		/// <summary>
		/// These values are passed straight to the kernel32 calls below, so they must match the
		/// Win32 values.
		/// </summary>
		internal const uint DuplexAccess      = 3;
		internal const uint GenericWrite = 0x40000000;
		internal const int  ReadModeMessage              = 0x2;
		internal const int  TypeMessage            = 0x4;
		internal const uint GenericRead = 0x80000000;
		internal const uint WriteAccess = 0x40000000;
		internal const uint OpenExisting       = 3;
		/// <summary>
		/// Returned when a client connected before ConnectNamedPipe was called; treat it as
		/// connected, not as failure.
		/// </summary>
		internal const uint ErrorPipeConnected = 535;
		/// <summary>
		/// An overlapped call still in progress; finish it with GetOverlappedResult.
		/// </summary>
		internal const uint ErrorIoPending = 997;
		/// <summary>
		/// Prefix for local pipe names, for example "\\.\pipe\" + "x" gives "\\.\pipe\x".
		/// </summary>
		internal const string PipeNamePrefix = @"\\.\pipe\";
		internal const int BufferSize = 4096;
		internal static readonly IntPtr InvalidHandleValue = new IntPtr(-1);

		[DllImport("kernel32.dll", SetLastError=true)]
		internal static extern IntPtr CreateNamedPipe(string p0, uint p1, uint p2, uint p3, uint p4, uint p5, uint p6, IntPtr p7);

		[DllImport("kernel32.dll", SetLastError=true)]
		internal static extern int ConnectNamedPipe(IntPtr p0, NativeOverlapped* p1);

		[DllImport("kernel32.dll", SetLastError=true)]
		internal static extern bool DisconnectNamedPipe(IntPtr p0);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool CloseHandle(IntPtr p0);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern IntPtr CreateFile(string p0, uint p1, uint p2, IntPtr p3, uint p4, uint p5, IntPtr p6);

		/// <summary>
		/// No SetLastError, so Marshal.GetLastWin32Error after this call does not reflect its
		/// failure.
		/// </summary>
		[DllImport("kernel32.dll")]
		internal static extern bool SetNamedPipeHandleState(IntPtr p0, ref int p1, IntPtr p2, IntPtr p3);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern int GetOverlappedResult(IntPtr p0, NativeOverlapped* p1, ref int p2, bool p3);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		internal static extern int FormatMessage(int p0, IntPtr p1, int p2, int p3, StringBuilder p4, int p5, IntPtr p6);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern int WriteFile(IntPtr p0, byte *p1, int p2, out int p3, IntPtr p4);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern int ReadFile(IntPtr p0, byte* p1, int p2, out int p3, NativeOverlapped* p4);

		/// <summary>
		/// Returns an empty string when the system has no text for the code.
		/// </summary>
		internal static string GetErrorMessage(int errorCode)
		{
			StringBuilder buffer = new StringBuilder(512);
			// Flag 0x3200 combines ignore inserts, from-system and argument-array; a 512-character
			// buffer caps the text length.
			int length = FormatMessage(0x3200, IntPtr.Zero, errorCode, 0, buffer, buffer.Capacity, IntPtr.Zero);
			if (length != 0)
				return buffer.ToString();
			else
				return string.Empty;
		}
	}
}
