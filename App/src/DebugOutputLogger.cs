/*
 * Log appender that passes each formatted entry to the Windows OutputDebugString API, where an
 * attached debugger can show it.
 */
using System.Runtime.InteropServices;

namespace App
{
    public class DebugOutputLogger : LogAppender
    {
        [DllImport("Kernel32.dll")]
        internal static extern void OutputDebugString(string message);

        public DebugOutputLogger()
        {
        }

        public override void Append(LogEntry entry)
        {
            OutputDebugString(Format(entry));
        }
    }
}
