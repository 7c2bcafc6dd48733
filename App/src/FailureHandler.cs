/*
 * Internal callback receiving one Exception, the same shape as ErrorHandler.
 */
using System;
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	internal delegate void FailureHandler(Exception ex);
}
