using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using Logging;

namespace LogicNP.CryptoLogger
{
	/// <summary>
	/// Sends log entries in binary form through a named pipe to a log viewer listening on it.
	/// </summary>
	public sealed class PipeLogTarget : LogTarget
	{
		internal const string DefaultPipeName = "Logger";
		internal PipeStream Pipe = new PipeStream();
		internal string ServerValue = ".";
		internal string PipeNameValue = DefaultPipeName;

		internal override string GetDisplayName()
		{
			return GetType().Name + " (" + Pipe.GetPipePath(ServerValue, PipeNameValue) + ")";
		}

		/// <summary>
		/// The machine the pipe server runs on; "." is this machine.
		/// </summary>
		public string Server
		{
			get { return ServerValue; }
			set
			{
				if (IsStarted)
				{
					OwnerLogger.OnError(new Exception(Messages.TargetInUseMessage));
					return;
				}
				ServerValue = value;
			}
		}

		public string PipeName
		{
			get { return PipeNameValue; }
			set
			{
				if (IsStarted)
				{
					OwnerLogger.OnError(new Exception(Messages.TargetInUseMessage));
					return;
				}
				PipeNameValue = value;
			}
		}

		protected internal override bool Open()
		{
			if (string.IsNullOrEmpty(PipeNameValue))
				throw new Exception(Messages.PipeNameRequiredMessage);
			return Pipe.Connect(Pipe.GetPipePath(OwnerLogger.ExpandPlaceHolders(ServerValue), OwnerLogger.ExpandPlaceHolders(PipeNameValue)));
		}

		protected internal override void Close()
		{
			Pipe.Close();
		}

		public override bool IsOpen
		{
			get { return Pipe.Handle != NativePipeMethods.InvalidHandleValue; }
		}

		public override void WriteLogEntry(LogEntry le)
		{
			WriteLogEntryAsBinary(le, Pipe);
		}

		public override void SaveSettings(XmlNode targetNode)
		{
			base.SaveSettings(targetNode);
			XmlSettings.SetAttribute(targetNode, "Server", ServerValue);
			XmlSettings.SetAttribute(targetNode, "PipeName", PipeNameValue);
		}

		public override void LoadSettings(XmlNode targetNode)
		{
			base.LoadSettings(targetNode);
			ServerValue = XmlSettings.ReadValue(targetNode, "Server", ServerValue);
			PipeNameValue = XmlSettings.ReadValue(targetNode, "PipeName", PipeNameValue);
		}
	}
}

namespace Logging
{
	/// <summary>
	/// A write-only stream over the client end of a named pipe.
	/// </summary>
	internal sealed unsafe class PipeStream : Stream
	{
		internal IntPtr Handle = NativePipeMethods.InvalidHandleValue;

		internal string GetPipePath(string server, string pipeName)
		{
			return NativePipeMethods.PipeNamePrefix.Replace(".", server) + pipeName;
		}

		/// <summary>
		/// Opens the pipe for writing; a missing or busy server throws with the system's text for the error.
		/// </summary>
		internal bool Connect(string path)
		{
			Handle = NativePipeMethods.CreateFile(path, NativePipeMethods.GenericWrite, 0, IntPtr.Zero, NativePipeMethods.OpenExisting, 0, IntPtr.Zero);
			if (Handle == NativePipeMethods.InvalidHandleValue)
			{
				int error = Marshal.GetLastWin32Error();
				throw new IOException(path + ": " + NativePipeMethods.GetErrorMessage(error), error);
			}
			int mode = NativePipeMethods.ReadModeMessage;
			NativePipeMethods.SetNamedPipeHandleState(Handle, ref mode, IntPtr.Zero, IntPtr.Zero);
			return true;
		}

		public override void Close()
		{
			if (Handle != NativePipeMethods.InvalidHandleValue)
				NativePipeMethods.CloseHandle(Handle);
			Handle = NativePipeMethods.InvalidHandleValue;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			fixed (byte* p = buffer)
			{
				while (count > 0)
				{
					int written;
					if (NativePipeMethods.WriteFile(Handle, p + offset, count, out written, IntPtr.Zero) == 0)
					{
						int error = Marshal.GetLastWin32Error();
						throw new IOException(NativePipeMethods.GetErrorMessage(error), error);
					}
					offset += written;
					count -= written;
				}
			}
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return true; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public override void Flush() { }
		public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
	}
}
