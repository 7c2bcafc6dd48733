/*
 * File open options as int values; ReadCreate is 5 (ReadOnly 1 plus CreateNew 4) and WriteAll is
 * 14 (2+4+8).
 */
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	internal enum FileOpenFlags : int
	{
		None = 0,
		ReadOnly = 1,
		WriteOnly = 2,
		CreateNew = 4,
		OpenAlways = 4,
		Truncate = 8,
		Overwrite = 16,
		ReadCreate = 5,
		WriteAll = 14
	}
}
