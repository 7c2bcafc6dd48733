/*
 * Internal callback that receives an XmlDocument and returns nothing.
 */
using LogicNP.CryptoLicensing;
using Microsoft.Win32.SafeHandles;
using System.Xml;
using System.Net.Mail;
using LogicNP.CryptoLogger;

namespace App
{
	internal delegate void XmlDocumentHandler(XmlDocument doc);
}
