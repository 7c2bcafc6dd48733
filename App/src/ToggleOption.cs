/*
 * Off or on setting, stored as 0 and 1.
 */
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	public enum ToggleOption : int
	{
		Disabled = 0,
		Enabled = 1
	}
}
