/*
 * Whether a pipe is Closed (0) or Open (1).
 */
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	internal enum PipeState : int
	{
		Closed = 0,
		Open = 1
	}
}
