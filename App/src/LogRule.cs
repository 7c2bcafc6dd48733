using System.Drawing;
using System.Xml;

namespace App
{
    /// <summary>
    /// Colours the entries of a view that its filter matches, while the rule is enabled.
    /// </summary>
    internal class LogRule
    {
        internal string Name;
        internal bool Enabled = true;
        internal Color Color;
        internal LogFilter Filter = new LogFilter();

        internal LogRule Clone()
        {
            LogRule rule = new LogRule();
            rule.Name = Name;
            rule.Enabled = Enabled;
            rule.Color = Color;
            rule.Filter.CopyFrom(Filter);
            return rule;
        }

        /// <summary>
        /// The rule element is named after the last step of the path LogConfig reads rules with, so
        /// the saved rules are the ones found on load. The colour is hex ARGB, as ReadAttribute reads it.
        /// </summary>
        internal void SaveToXml(XmlNode parent)
        {
            string path = StringTable.ReadString(25347);
            XmlNode node = LogHelper.AppendElement(parent, path.Substring(path.LastIndexOf('/') + 1));
            LogHelper.AppendAttribute(node, StringTable.ReadString(6829), Name);
            LogHelper.AppendAttribute(node, StringTable.ReadString(15811), Enabled);
            LogHelper.AppendAttribute(node, "Color", Color.ToArgb().ToString("X8"));
            Filter.SaveToXml(LogHelper.AppendElement(node, StringTable.ReadString(25324)));
        }

        internal void LoadFromXml(XmlNode node)
        {
            Name = LogHelper.ReadAttribute(node, StringTable.ReadString(6829), Name);
            Enabled = LogHelper.ReadAttribute(node, StringTable.ReadString(15811), Enabled);
            Color = LogHelper.ReadAttribute(node, "Color", Color);
            Filter.LoadFromXml(node.SelectSingleNode(StringTable.ReadString(25324)));
        }
    }

    /// <summary>
    /// A rule that opens a view for each distinct combination of the entry fields its Flags select
    /// (Attribute1..6: session, application, host, process, thread, level), set up from Config.
    /// Only rules with Enabled set are applied.
    /// </summary>
    internal class RuleSpec
    {
        internal bool Enabled;
        internal Attributes Flags;
        internal LogConfig Config = new LogConfig();

        internal bool UsesSource() { return (Flags & Attributes.Attribute1) != 0; }
        internal bool UsesCategory() { return (Flags & Attributes.Attribute2) != 0; }
        internal bool UsesContext() { return (Flags & Attributes.Attribute3) != 0; }
        internal bool UsesProcessId() { return (Flags & Attributes.Attribute4) != 0; }
        internal bool UsesThreadId() { return (Flags & Attributes.Attribute5) != 0; }
        internal bool UsesLevel() { return (Flags & Attributes.Attribute6) != 0; }
    }
}
