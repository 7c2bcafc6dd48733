/*
 * Public callback type that receives one Exception and returns nothing.
 */
using System;
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	public delegate void ErrorHandler(Exception ex);
}
