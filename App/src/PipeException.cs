/*
 * Exception for a named-pipe failure that carries the pipe name and the numeric error code,
 * readable through PipeName() and ErrorCode(). WrapPipeError composes the message from
 * string-table text, the pipe name and the inner exception's message.
 */
using System;
using System.IO;
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	public class PipeException : Exception
	{
		internal string pipeName;
		internal int errorCode;

		internal PipeException(string pipeName,int errorCode, string	message,Exception inner):base(message,inner)
		{
			this.pipeName = pipeName;
			this.errorCode = errorCode;
		}

		public string PipeName()
		{
			return pipeName;
		}

		public int ErrorCode()
		{
			return errorCode;
		}

		internal static PipeException WrapPipeError(string pipeName,int errorCode,Exception inner)
		{
			string message = string.Empty;
			// With a null inner exception, reading inner.Message throws and is caught. The message
			// then stays empty, while the name and code are still kept.
			try
			{
				message = StringTable.ReadString(34591) + pipeName + StringTable.ReadString(34662) + inner.Message;
			} 
			catch
			{
			}

			return new PipeException(pipeName,errorCode,message,inner);
		}
	}
}
