/*
 * Normal or inverted sense, stored as 0 and 1.
 */
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	public enum PolarityMode : int
	{
		Normal = 0,
		Invert = 1
	}
}
