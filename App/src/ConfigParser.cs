/*
 * Reads command-line arguments into one stored value: each argument is split at the first
 * occurrence of a separator string, and when its key matches a single looked-up name, the text
 * after the separator is kept.
 */
using System;
using System.Windows.Forms;

namespace App
{
    internal class ConfigParser
    {
        internal string Value = string.Empty;

        /// <summary>
        /// The project file to open at start, as the form reads the parsed value.
        /// </summary>
        internal string DocumentPath
        {
            get { return Value; }
        }

        public ConfigParser()
        {
        }

        internal static ConfigParser Parse(string[] args)
        {
            ConfigParser result = new ConfigParser();
            try
            {
                foreach (string arg in args)
                {
                    // IndexOf finds the first occurrence, so the value part may still contain the
                    // separator; arguments without one are skipped.
                    int separator = arg.IndexOf(StringTable.ReadString(23012));
                    if (separator == -1)
                    {
                        continue;
                    }
                    string key = arg.Substring(0, separator);
                    string value = arg.Substring(separator + 1);
                    // A later matching argument overwrites an earlier one; with no match, Value
                    // stays empty.
                    if (key == StringTable.ReadString(23015))
                    {
                        result.Value = value;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception shows a message box, and the result is returned with whatever was
                // set before the failure.
                MessageBox.Show(StringTable.ReadString(23038) + ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return result;
        }
    }
}
