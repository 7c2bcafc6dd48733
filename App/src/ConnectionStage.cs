/*
 * Stages of a connection, numbered from Idle (0) up to Writing (4).
 */
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	public enum ConnectionStage : int
	{
		Idle = 0,
		Connecting = 1,
		Connected = 2,
		Reading = 3,
		Writing = 4
	}
}
