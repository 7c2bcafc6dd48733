/*
 * Exception tying a logging failure to the LogAppender it came from, readable through Context().
 * WrapLoggerError builds the message from the appender's Describe() text and, when present, the
 * inner exception's message.
 */
using System;
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	public class LoggerException : System.Exception
	{
		internal LogAppender context;

		internal LoggerException(LogAppender appender, string message,Exception inner) : base(message,inner)
		{
			context = appender;
		}

		public LogAppender Context()
		{
			return context;
		}

		internal static LoggerException WrapLoggerError(LogAppender appender,Exception inner)
		{
			string message = string.Empty;
			// If building the message throws, for example with a null appender, the message stays
			// empty. The exception is still created with the appender and the inner exception.
			try
			{
				message = appender.Describe() + StringTable.ReadString(146);
				if (inner != null)
				{
					message = message + StringTable.ReadString(27360) + inner.Message; //	inner exception message
				} 
			} 
			catch
			{
			}

			return new LoggerException(appender,message,inner);
		}
	}
}
