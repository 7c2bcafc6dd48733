/*
 * Log appender that writes each formatted entry through System.Diagnostics.Trace under the
 * handler's category, and can flush the trace listeners after each entry. The flush flag is
 * persisted as an XML attribute.
 */
using System.Xml;
using System.Diagnostics;

namespace App
{
    public class TraceLogger : LogAppender
    {
        const bool DefaultFlushEnabled = false;
        bool flushEnabled;

        public TraceLogger()
        {
        }

        public bool FlushEnabled
        {
            get { return flushEnabled; }
            set { flushEnabled = value; }
        }

        public override void Append(LogEntry entry)
        {
            Trace.WriteLine(Format(entry), errorHandler.Category);
            // Flushing after every entry makes the output reach the listeners at once, at the cost
            // of one flush per write.
            if (flushEnabled)
                Trace.Flush();
        }

        public override void SaveToXml(XmlNode node)
        {
            base.SaveToXml(node);
            // The attribute name uses the same string-table id as NullLogger's Enabled attribute.
            LogHelper.AppendAttribute(node, StringTable.ReadString(16804), FlushEnabled);
        }

        public override void LoadFromXml(XmlNode node)
        {
            base.LoadFromXml(node);
            flushEnabled = LogHelper.ReadAttribute(node, StringTable.ReadString(16804), flushEnabled);
        }
    }
}
