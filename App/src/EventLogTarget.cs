/*
 * Writes formatted log entries to the Windows event log under a configurable event source and log.
 * The source name defaults to the current application domain's friendly name and the log name to
 * "CryptoLogs". Both can be set through properties or read from XML attributes. OnInitialize
 * registers the source with the target log. Append then formats each entry, trims it, maps its
 * level to an event type and writes it, discarding any exception.
 */
namespace App
{
    using LogicNP.CryptoLogger;
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.Xml;

    public class EventLogTarget : LogAppender
    {
        private const string DefaultLogName = "Application";
        private const string LocalMachineName = ".";
        private string sourceName;
        private string logName = "CryptoLogs";
        private string machineName = LocalMachineName;

        public EventLogTarget()
        {
            // The current AppDomain's friendly name is used, so each hosting application gets its
            // own event source unless SourceName is set.
            this.sourceName = Thread.GetDomain().FriendlyName;
        }

        private static void CreateSource(string source, string log, string machine)
        {
            EventLog.CreateEventSource(source, log, machine);
        }

        public string LogName
        {
            get
            {
                return this.logName;
            }
            set
            {
                this.logName = value;
            }
        }

        public string SourceName
        {
            get
            {
                return this.sourceName;
            }
            set
            {
                this.sourceName = value;
            }
        }

        /// <summary>
        /// Relies on the ordering of LogEntryLevel: every level whose value is at or above Error
        /// becomes Error, only Warning itself becomes Warning, and any other level falls back to
        /// Information.
        /// </summary>
        private EventLogEntryType ToEventLogEntryType(LogEntryLevel level)
        {
            if (level >= LogEntryLevel.Error)
            {
                return EventLogEntryType.Error;
            }
            if (level == LogEntryLevel.Warning)
            {
                return EventLogEntryType.Warning;
            }
            return EventLogEntryType.Information;
        }

        public override void Append(LogEntry entry)
        {
            try
            {
                string str = this.Format(entry);
                // Messages longer than 0x7d00 (32000) characters are cut to their first 32000, so
                // a 40000-character message loses its last 8000.
                if (str.Length > 0x7d00)
                {
                    str = str.Substring(0, 0x7d00);
                }
                EventLogEntryType entryType = this.ToEventLogEntryType(entry.Level);
                // Any exception from formatting or writing is swallowed below, so the entry is
                // dropped without notice.
                EventLog.WriteEntry(this.sourceName, str, entryType);
            }
            catch (Exception)
            {
            }
        }

        public override void SaveToXml(XmlNode node)
        {
            base.SaveToXml(node);
            // The source name is stored under "applicationPath" and the log name under
            // "eventSourceName". LoadFromXml reads the same pairs, so the attribute names must
            // change together in both methods.
            LogHelper.AppendAttribute(node, "applicationPath", this.sourceName);
            LogHelper.AppendAttribute(node, "eventSourceName", this.logName);
        }

        public override void LoadFromXml(XmlNode node)
        {
            base.LoadFromXml(node);
            this.sourceName = LogHelper.ReadAttribute(node, "applicationPath", this.sourceName);
            this.logName = LogHelper.ReadAttribute(node, "eventSourceName", this.logName);
        }

        protected internal override bool OnInitialize()
        {
            bool sourceExists = false;
            string registeredLog = null;
            // A source belongs to a single log. A source registered under a different log is
            // deleted and recreated under logName. A source already on logName is left alone, and
            // a missing one is created. The method returns true in every case.
            if (sourceExists = EventLog.SourceExists(this.sourceName))
            {
                registeredLog = EventLog.LogNameFromSourceName(this.sourceName, this.machineName);
            }
            if (sourceExists && (registeredLog != this.logName))
            {
                EventLog.DeleteEventSource(this.sourceName, this.machineName);
                CreateSource(this.sourceName, this.logName, this.machineName);
                EventLog.LogNameFromSourceName(this.sourceName, this.machineName);
            }
            else if (!sourceExists)
            {
                CreateSource(this.sourceName, this.logName, this.machineName);
                EventLog.LogNameFromSourceName(this.sourceName, this.machineName);
            }
            return true;
        }
    }
}
