using System;
using System.Collections;
using System.Globalization;
using System.Xml;
using App.Logging;

namespace Logging
{
	/// <summary>
	/// Reads and writes settings as XML attributes, and the text helpers the settings and entry data use.
	/// </summary>
	internal static class XmlSettings
	{
		/// <summary>
		/// Ends each item of list data; a value holding it is escaped by EncodeValue.
		/// </summary>
		internal static readonly string ItemSeparator = StringUtil.BacktickChar + StringUtil.BangText;

		/// <summary>
		/// A null value adds no attribute and returns null, so readers then fall back to their default.
		/// </summary>
		internal static XmlAttribute SetAttribute(XmlNode node, string name, object value)
		{
			if (value == null)
				return null;

			XmlAttribute attr = node.OwnerDocument.CreateAttribute(name);
			attr.Value = value.ToString();
			return node.Attributes.Append(attr);
		}

		/// <summary>
		/// Returns the default when the attribute is missing or its value does not parse; enum names
		/// are matched without regard to case, and for T = object the text itself is returned.
		/// </summary>
		internal static T ReadValue<T>(XmlNode node, string name, T defaultValue)
		{
			try
			{
				XmlAttribute attr = node.Attributes[name];
				if (attr != null)
				{
					if (typeof(T).IsEnum)
						return (T)Enum.Parse(typeof(T), attr.Value, true);
					return (T)Convert.ChangeType(attr.Value, typeof(T), CultureInfo.InvariantCulture);
				}
			}
			catch
			{
			}
			return defaultValue;
		}

		internal static XmlNode AppendElement(XmlNode node, string name)
		{
			return node.AppendChild(node.OwnerDocument.CreateElement(name));
		}

		internal static string EncodeTitle(string s) { return StringUtil.ToDisplayText(s); }

		internal static string RemoveCRLF(string s)
		{
			return s == null ? null : s.Replace("\r", string.Empty).Replace("\n", string.Empty);
		}

		/// <summary>
		/// Doubles the backtick of a separator inside a value, e.g. "a`!b" becomes "a``!b".
		/// </summary>
		internal static string EncodeValue(string s)
		{
			return s.Replace(ItemSeparator, StringUtil.BacktickChar + ItemSeparator);
		}

		/// <summary>
		/// Joins with " | "; FromString splits the same text back.
		/// </summary>
		internal static string ToString(IEnumerable items) { return StringUtil.JoinToString(items); }
		internal static string[] FromString(string s) { return StringUtil.SplitTrimmed(s, '|'); }

		internal static string WildcardToRegex(string pattern) { return StringUtil.WildcardToRegex(pattern); }

		internal static byte[] ComputeKey(string s) { return StringUtil.ComputeHash(s); }
		internal static byte[] ComputeKey(byte[] bytes) { return StringUtil.ComputeHash(bytes); }
	}
}
