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
		// The entry flags, the same bits the library's writer sets.
		ValueNonNull = Read,
		TextNonNull = Write,
		Message = 0x04
	}
}
