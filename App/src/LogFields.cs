/*
 * Bit flags that pick log fields; All is 7, the union of Time (1), Level (2) and Source (4).
 */
using System;
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	[Flags]
	public enum LogFields : int
	{
		Time = 0x00000001,
		Level = 0x00000002,
		Source = 0x00000004,
		All = 0x00000007
	}
}
