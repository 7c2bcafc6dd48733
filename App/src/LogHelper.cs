/*
 * Static helpers for log text placeholders and backtick escaping, byte-array comparison, tolerant
 * XML attribute reading and writing, MD5 hashing, opening files through the shell, finding the
 * install folder, converting bitmaps to icons, joining and splitting lists, and turning wildcards
 * into regexes. The methods change no shared state and call each other only through overload
 * chains. Several texts come from StringTable by number, so their values live outside this class.
 * The XML readers never throw: a missing or unparsable attribute yields the caller's default.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

namespace App {
/// <summary>
/// Common utility functions.
/// </summary>
internal class LogHelper {
  /// <summary>
  /// Escape character
  /// </summary>
  internal const char BacktickChar = '`';

  /// <summary>
  /// Alternate character
  /// </summary>
  internal const char TildeChar = '~';

  /// <summary>
  /// All bookmarks begin with this character
  /// </summary>
  internal const string BangMarker = "!";

  /// <summary>
  /// All escaped bookmarks begin with this
  /// </summary>
  internal const string TildeBangMarker = "~!";

  /// <summary>
  /// The indicator for a null log value.
  /// </summary>
  internal const string NullText = "{Null}";

  /// <summary>
  /// The indicator for an empty string log value.
  /// </summary>
  internal const string EmptyText = "{Empty}";

  /// <summary>
  /// The text for a null argument.
  /// </summary>
  internal const string NullArgumentMessage = "Argument to LogXXX method was 'null'";

  /// <summary>
  /// The error text for a null argument.
  /// </summary>
  internal const string NullArgumentError = "ERROR: Argument to LogXXX method was 'null'";

  /// <summary>
  /// Native release of an icon handle; BitmapToIcon calls it to free the handle made by
  /// Bitmap.GetHicon once a managed copy exists.
  /// </summary>
  [DllImport("user32.dll", EntryPoint = "DestroyIcon", CharSet = CharSet.Auto)]
  static extern bool DestroyIcon(IntPtr handle);

  /// <summary>
  /// An unescaped sequence
  /// </summary>
  internal static string EscapeSource = BacktickChar + "!";

  /// <summary>
  /// An escaped sequence
  /// </summary>
  internal static string EscapeTarget = BacktickChar + "" + BacktickChar + "!";

  /// <summary>
  /// A marker character
  /// </summary>
  internal static string EscapeMarker = "!";

  /// <summary>
  /// Returns proper string if the passed in string is either null
  /// or empty.
  /// </summary>
  /// <param name="s">String to check</param>
  /// <returns>Proper value for the String</returns>
  internal static string OrPlaceholderIfEmpty(string s) {
    // Null and empty get different placeholders so a viewer can tell them apart; any other string,
    // including whitespace, is returned unchanged.
    if (s == null)
      return NullText;

    if (s.Length == 0)
      return EmptyText;

    return s;
  }

  /// <summary>
  /// Escapes a string.
  /// </summary>
  /// <param name="str">String to escape.</param>
  /// <returns>Escaped string.</returns>
  internal static string EscapeBackticks(string str) {
    // Doubles the backtick before each bang, so "a`!b" becomes "a``!b"; UnescapeBackticks reverses
    // this. The Contains check only avoids allocating a new string when nothing matches.
    if (str.Contains(EscapeSource))
      return str.Replace(EscapeSource, EscapeTarget);
    return str;
  }

  internal static string UnescapeBackticks(string str) {
    return str.Replace(EscapeTarget, EscapeSource);
  }

  /// <summary>
  /// Lengths are compared first so the ranged overload never runs past the end of the shorter
  /// array.
  /// </summary>
  internal static bool BytesEqual(byte[] arg1, byte[] arg2) {
    int cnt1 = arg1.Length;
    int cnt2 = arg2.Length;
    
    if (cnt1 != cnt2)
      return false;
    
    return BytesEqual(arg1, 0, arg2, 0, arg1.Length);
  }

  /// <summary>
  /// Compares count bytes from each offset; an index outside either array is caught and reported as
  /// unequal instead of thrown.
  /// </summary>
  internal static bool BytesEqual(byte[] arg1, int offset1, byte[] arg2, int offset2, int count) {
    try {
      for (int i = 0; i < count; i++) {
        if (arg1[offset1 + i] != arg2[offset2 + i])
          return false;
      }
      return true;
    } catch {
    }
    return false;
  }

#region xml helpers

  /// <summary>
  /// Creates and returns a child node of the node
  /// passed in as an argument. The child node has
  /// the passed in node name
  /// </summary>
  /// <param name="var">The parend node</param>
  /// <param name="name">Name to give the child</param>
  /// <returns>The newly created node.</returns>
  internal static XmlNode AppendElement(XmlNode var, string name) {
    XmlNode newnode = var.OwnerDocument.CreateElement(name);
    var.AppendChild(newnode);
    return newnode;
  }

  internal static XmlAttribute AppendAttribute(XmlNode var, string attrName, object val) {
    // A null value adds no attribute and returns null; any other value is stored through ToString.
    if (val == null)
      return null;
    
    XmlAttribute newnode = var.OwnerDocument.CreateAttribute(attrName);
    newnode.Value = val.ToString();

    var.Attributes.Append(newnode);
    return newnode;
  }

  /// <summary>
  /// Every ReadAttribute overload works the same way: start from the default, replace it only when
  /// the attribute exists and parses, and swallow any exception so bad input also yields the
  /// default.
  /// </summary>
  internal static int ReadAttribute(XmlNode var, string attrName, int defaultValue) {
    int def = defaultValue;
    try {
      XmlAttribute src = var.Attributes[attrName];
      if (src != null)
        def = int.Parse(src.Value);
    } catch {
    }

    return def;
  }

  internal static short ReadAttribute(XmlNode var, string attrName, short defaultValue) {
    short def = defaultValue;
    try {
      XmlAttribute src = var.Attributes[attrName];
      if (src != null)
        def = short.Parse(src.Value);
    } catch {
    }

    return def;
  }

  internal static bool ReadAttribute(XmlNode var, string attrName, bool defaultValue) {
    bool def = defaultValue;
    try {
      XmlAttribute src = var.Attributes[attrName];
      if (src != null)
        def = bool.Parse(src.Value);
    } catch {
    }

    return def;
  }

  internal static uint ReadAttribute(XmlNode var, string attrName, uint defaultValue) {
    uint def = defaultValue;
    try {
      XmlAttribute src = var.Attributes[attrName];
      if (src != null)
        def = uint.Parse(src.Value);
    } catch {
    }

    return def;
  }

  internal static long ReadAttribute(XmlNode var, string attrName, long defaultValue) {
    long def = defaultValue;
    try {
      XmlAttribute src = var.Attributes[attrName];
      if (src != null)
        def = long.Parse(src.Value);
    } catch {
    }

    return def;
  }

  internal static string ReadAttribute(XmlNode var, string attrName, string defaultValue) {
    string def = defaultValue;
    try {
      XmlAttribute src = var.Attributes[attrName];
      if (src != null)
        def = src.Value;
    } catch {
    }

    return def;
  }

  internal static DateTime ReadAttribute(XmlNode var, string attrName, DateTime defaultValue) {
    DateTime def = defaultValue;
    try {
      XmlAttribute src = var.Attributes[attrName];
      if (src != null) {
        // Dates are stored as a tick count, so "0" gives DateTime.MinValue; a formatted date
        // string fails long.Parse and falls back to the default.
        long val = long.Parse(src.Value);
        def = new DateTime(val); 
      }
    } catch {
    }

    return def;
  }

  internal static Guid ReadAttribute(XmlNode var, string attrName, Guid defaultValue) {
    Guid def = defaultValue;
    try {
      XmlAttribute src = var.Attributes[attrName];
      if (src != null)
        def = new Guid(src.Value);
    } catch {
    }

    return def;
  }

  internal static Color ReadAttribute(XmlNode var, string attrName, Color defaultValue) {
    Color def = defaultValue;
    try {
      XmlAttribute src = var.Attributes[attrName];
      if (src != null) {
	// Colours are stored as hex ARGB without a 0x prefix, since HexNumber rejects one: "FF0000FF"
	// parses to alpha 255, red 0, green 0, blue 255.
	def = Color.FromArgb(int.Parse(src.Value, NumberStyles.HexNumber));
      }
    }
    catch {
    }
    return def;
  }

  /// <summary>
  /// Meant for enum types: Enum.Parse accepts member names, case-sensitively, or numeric text; a
  /// non-enum A throws inside the try and yields the default.
  /// </summary>
  internal static A ReadAttribute<A>(XmlNode var, string attrName, A defaultValue) {
    A def = defaultValue;
    try {
      XmlAttribute src = var.Attributes[attrName];
      if (src != null)
        def = (A)Enum.Parse(typeof(A), src.Value);
    } catch {
    }

    return def;
  }

#endregion

  internal static byte[] ComputeMd5(string s) {
    byte[] bytes = Encoding.UTF8.GetBytes(s);
    return ComputeMd5(bytes);
  }

  /// <summary>
  /// A fresh MD5 instance hashes the whole array in one final block, so Hash holds the 16-byte
  /// digest.
  /// </summary>
  internal static byte[] ComputeMd5(byte[] bytes) {
    System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
    md5.TransformFinalBlock(bytes, 0, bytes.Length);
    return md5.Hash;
  }

  internal static void OpenFile(string path) {
    OpenFile(path, ProcessWindowStyle.Maximized);
  }

  /// <summary>
  /// Shell execution with the open verb lets the file's associated program handle it; the working
  /// directory is the file's own folder.
  /// </summary>
  internal static void OpenFile(string path, ProcessWindowStyle windowStyle) {
    var startInfo = new ProcessStartInfo(path, string.Empty);
    startInfo.UseShellExecute = true;
    startInfo.Verb = "open";
    startInfo.WindowStyle = windowStyle;
    startInfo.WorkingDirectory = Path.GetDirectoryName(path);
    Process.Start(startInfo);
  }

  internal static string GetProductTag() {
    return StringTable.ReadString(12545) + LicenseState.GetStatusMessage();
  }

  internal static string GetInstallFolder() {
    string folder = null;
    try {
      // If the key is missing, OpenSubKey returns null and GetValue throws; the catch and the
      // check after it both fall back to the executable's folder.
      using (RegistryKey key = Registry.CurrentUser.OpenSubKey(StringTable.ReadString(18322))) {
        folder = key.GetValue(StringTable.ReadString(18397)) as string;
      }
      if (string.IsNullOrEmpty(folder))
        folder = Path.GetDirectoryName(Application.ExecutablePath);
    } catch {
    }
    if (string.IsNullOrEmpty(folder))
      folder = Path.GetDirectoryName(Application.ExecutablePath);
    return folder;
  }

  internal static Icon BitmapToIcon(Bitmap bitmap) {
    // Icon.FromHandle does not take ownership of hIcon, so the icon is cloned into a
    // self-contained copy before the native handle is destroyed.
    IntPtr hIcon = bitmap.GetHicon();
    Icon icon = Icon.FromHandle(hIcon);
    icon = icon.Clone() as Icon;
    DestroyIcon(hIcon);
    return icon;
  }

  internal static string JoinItems(IEnumerable items) {
    if (items == null)
      return string.Empty;

    StringBuilder sb = new StringBuilder();
    // The separator from the string table goes only between items, so one item gets no separator
    // and an empty sequence gives an empty string.
    foreach (object item in items) {
      if (sb.Length > 0)
        sb.Append(StringTable.ReadString(18418));
      sb.Append(item.ToString());
    }
    return sb.ToString();
  }

  internal static string[] SplitTrimmed(string s) {
    return SplitTrimmed(s, ',');
  }

  /// <summary>
  /// Empty pieces are kept: " a, ,b" splits to "a", "", "b"; null or empty input returns an empty
  /// array, not one empty element.
  /// </summary>
  internal static string[] SplitTrimmed(string s, char separator) {
    if (string.IsNullOrEmpty(s))
      return new string[0];

    string[] parts = s.Split(new char[] {separator});
    for (int i = 0; i < parts.Length; i++)
      parts[i] = parts[i].Trim();
    return parts;
  }

  /// <summary>
  /// Wraps the translated pattern in a prefix and suffix from the string table; '*' and '?' map to
  /// string-table fragments, and every other character is regex-escaped.
  /// </summary>
  internal static string WildcardToRegex(string pattern) {
    StringBuilder sb = new StringBuilder(pattern.Length + 8);
    sb.Append(StringTable.ReadString(18423));
    for (int i = 0; i < pattern.Length; i++) {
      char ch = pattern[i];
      if (ch == '*')
        sb.Append(StringTable.ReadString(18426));
      else if (ch == '?')
        sb.Append(StringTable.ReadString(12691));
      else if (ch == '\\') {
        // A backslash makes the next character literal, so "a\*" yields an escaped asterisk
        // instead of the '*' fragment; a trailing backslash is dropped.
        if (i < pattern.Length - 1)
          sb.Append(Regex.Escape(pattern[++i].ToString()));
      }
      else
        sb.Append(Regex.Escape(ch.ToString()));
    }
    sb.Append(StringTable.ReadString(18431));
    return sb.ToString();
  }
}
}
