/*
 * Event-style internal callback taking a sender object and a DataContext.
 */
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	internal delegate void LogEventHandler(object sender, DataContext e);
}
