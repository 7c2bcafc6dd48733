/*
 * Log appender that discards every entry. Its only state is an Enabled flag, which is saved to and
 * read from an XML attribute next to the base class settings.
 */
using System.Xml;


namespace App
{
    public class NullLogger : LogAppender
    {
        const bool DefaultEnabled = false;
        bool enabled;

        public NullLogger()
        {
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// The body is empty, so entries are dropped whatever Enabled is set to.
        /// </summary>
        public override void Append(LogEntry entry)
        {
        }

        public override void SaveToXml(XmlNode node)
        {
            base.SaveToXml(node);
            LogHelper.AppendAttribute(node, StringTable.ReadString(16804), enabled);
        }

        public override void LoadFromXml(XmlNode node)
        {
            base.LoadFromXml(node);
            enabled = LogHelper.ReadAttribute(node, StringTable.ReadString(16804), enabled);
        }
    }
}
