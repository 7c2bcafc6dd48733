/*
 * Internal callback that receives a file name string and returns nothing.
 */
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	internal delegate void FileNameHandler(string filename);
}
