#define TRACE
namespace LogicNP.CryptoLogger {
    using System;
    using System.Diagnostics;

    // Summary:
    //     Writes the log entries to the Trace target.
    public sealed class TraceLogTarget : LogTarget {
        // Summary:
        //     Creates a TraceLogTarget instance.
        public TraceLogTarget() { }

        public override void WriteLogEntry(LogEntry le) {
            // Trace.WriteLine only compiles in when TRACE is defined, which this file does itself.
            // The expanded application name is used as the trace category.
            Trace.WriteLine(FormatLogEntryAsText(le), OwnerLogger.expandedAppName);
        }
    }

    public sealed class DebugLogTarget : LogTarget {
        // Summary:
        //     Creates a DebugLogTarget instance.
        public DebugLogTarget() { }

        public override void WriteLogEntry(LogEntry le) {
            // no-op
        }
    }
}
