/*
 * Ways to compare text: exact, contains, wildcard pattern or regular expression.
 */
using System.Text.RegularExpressions;
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	public enum MatchMode : int
	{
		ExactMatch = 0,
		Contains = 1,
		WildCard = 2,
		Regex = 3
	}
}
