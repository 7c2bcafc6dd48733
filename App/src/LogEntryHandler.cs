/*
 * Public callback handed one LogEntry, the same shape as LogEntryCallback.
 */
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	public delegate void LogEntryHandler(LogEntry le);
}
