/*
 * Text and byte helpers for the logging code: display placeholders for null or empty strings,
 * marker-based escaping, byte-array comparison, 16-byte hashing, joining, splitting and
 * wildcard-to-regex conversion. The methods share no state except the three escape strings, which
 * are read from StringTable when the type is initialized.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace App.Logging {
	internal sealed class StringUtil {
		internal const char BacktickChar = '`';
		internal const char TildeChar = '~';

		internal const string TildeBangPrefix = "~!";
		internal const string BangText = "!";

		internal const string NullText = "{Null}";
		internal const string EmptyText = "{Empty}";

		internal const string NullArgumentMessage = "Argument to LogXXX method was 'null'";
		internal const string NullArgumentErrorMessage = "ERROR: " + NullArgumentMessage;

		/// <summary>
		/// UnescapeText swaps escapeMarker for escapeReplacement, and EscapeText does the reverse.
		/// </summary>
		internal static string escapeMarker = StringTable.ReadString (5886);
		internal static string escapeReplacement = StringTable.ReadString (5889);
		internal static string fallbackText = StringTable.ReadString (5894);

		/// <summary>
		/// Gives null and empty strings visible placeholders so they still show up in log output.
		/// </summary>
		internal static string ToDisplayText (string s) {
			if (s == null)
				return NullText;
			if (s.Length == 0)
				return EmptyText;

			return s;
		}

		internal static string UnescapeText (string s) {
			if (s.Contains (escapeMarker)) {
				return s.Replace (escapeMarker, escapeReplacement);
			}
			return s;
		}

		internal static string EscapeText (string s) {
			return s.Replace (escapeReplacement, escapeMarker);
		}
		/// <summary>
		/// The length check comes first because the ranged overload compares only length bytes and
		/// would accept a longer right-hand array.
		/// </summary>
		internal static bool BytesEqual (byte[] l, byte[] r) {
			if (l.Length != r.Length)
				return false;

			return BytesEqual (l, 0, r, 0, l.Length);
		}

		/// <summary>
		/// An offset or length that runs past either array throws inside the try, and the catch
		/// turns that into false.
		/// </summary>
		internal static bool BytesEqual (byte[] l, int loffset, byte[] r, int roffset, int length) {
			try {
				for (int i = 0; i < length; i++)
					if (l [loffset + i] != r [roffset + i])
						return false;

				return true;
			}
			catch {
			}
			return false;
		}

		internal static byte[] ComputeHash (string s) {
			Byte[] buffer = System.Text.Encoding.UTF8.GetBytes (s);
			return ComputeHash (buffer);
		}

		/// <summary>
		/// The result is always 16 bytes, whatever the input length.
		/// </summary>
		internal static byte[] ComputeHash (Byte[] buffer) {
			ChecksumHasher hasher = new ChecksumHasher ();
			byte[] sig = new byte[16];
			hasher.AppendData (buffer, 0, buffer.Length);
			hasher.GetHashAndReset (sig, 0);
			return sig;
		}

		/// <summary>
		/// Elements are joined with " | ", so {1, 2} gives "1 | 2"; a null sequence gives an empty
		/// string.
		/// </summary>
		internal static string JoinToString (System.Collections.IEnumerable en) {
			if (en == null)
				return String.Empty;

			System.Text.StringBuilder s = new System.Text.StringBuilder ();

			foreach (Object o in en) {
				if (s.Length > 0) {
					s.Append (" | ");
				}
				s.Append (o.ToString ());
			}
			return s.ToString ();
		}

		internal static String[] SplitTrimmed(String s) {
			return SplitTrimmed(s,',');
		}

		/// <summary>
		/// " a, ,b " gives ["a", "", "b"]; empty fields are kept and only trimmed.
		/// </summary>
		internal static String[] SplitTrimmed(String s, Char c) {
			if (String.IsNullOrEmpty(s))
				return new String[0];

			string[] a = s.Split(new char[] { c });

			for (int i = 0; i < a.Length; i++)
				a[i] = a[i].Trim();

			return a;
		}

		//takes a wildcard pattern (*.doc, sale-202.?) and converts it to a regex string
		internal static string WildcardToRegex(String pattern) {
			StringBuilder sb = new StringBuilder(pattern.Length + 8);

			sb.Append("(?i)^");

			for (int i = 0; i < pattern.Length; i++) {
				switch (pattern[i]) {
					case '*':
						sb.Append(".*");
						break;
					case '?': 
						sb.Append(".");
						break;
					// A backslash adds the next character as a literal; a trailing backslash adds
					// nothing.
					case '\\': 
						if (i < pattern.Length - 1)
							sb.Append(Regex.Escape(pattern[++i].ToString()));
						break;
					default:
						sb.Append(Regex.Escape(pattern[i].ToString()));
						break;
				}
			}

			sb.Append("$");
			return sb.ToString();
		}
	}
}
