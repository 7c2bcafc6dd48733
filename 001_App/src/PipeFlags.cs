using System;
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	/// <summary>
	/// Bit flags; values combine, for example Read | Write is 0x03.
	/// </summary>
	[Flags]
	internal enum PipeFlags : byte
	{
		None = 0x00,
		Read = 0X01,
		Write = 0x02,
		Message = 0x04
	}
}
