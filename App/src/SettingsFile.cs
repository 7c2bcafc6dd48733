using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace App
{
    /// <summary>
    /// The project document: its views, find filters, auto-view rules and connection settings,
    /// saved and loaded as XML.
    /// </summary>
    internal class SettingsFile
    {
        internal string Name = string.Empty;
        internal string filePath = string.Empty;
        internal List<LogConfig> sections = new List<LogConfig>();
        // [0] is the find filter.
        internal List<LogFilter> typeFilters = new List<LogFilter>();
        // The rules that create a view for each new key they build from an entry.
        internal List<RuleSpec> Filters = new List<RuleSpec>();
        // The name of the pipe the viewer serves.
        internal string PipeName = StorageItem.DefaultLocation;
        // The TCP port the viewer listens on for each host.
        internal int Port = NetworkChannel.DefaultPort;
        // The host addresses, separated by '#', or the marker for every local address.
        internal string Hosts = StringTable.ReadString(12694);
        // Serve the pipe; listen on the hosts; create views from the rules.
        internal bool LiveRefreshEnabled = true;
        internal bool AutoPreviewEnabled;
        internal bool AutoViewsEnabled = true;

        internal SettingsFile(MainForm owner)
        {
        }

        /// <summary>
        /// One view, named as a new view is, and an empty find filter.
        /// </summary>
        internal void ResetDefaults()
        {
            sections.Clear();
            typeFilters.Clear();
            LogConfig config = new LogConfig();
            config.AddDefaultRule();
            config.Name = StringTable.ReadString(13634) + 1;
            sections.Add(config);
            typeFilters.Add(new LogFilter());
        }

        /// <summary>
        /// Drops the views the rules created; the rules create them again as entries come in.
        /// </summary>
        internal void PruneSections()
        {
            sections.RemoveAll(config => config.HasSummary());
        }

        /// <summary>
        /// Takes the connection settings and returns which changed: 1 the pipe, 2 the port, 8 the
        /// host list.
        /// </summary>
        internal FileOpenFlags CopyFrom(SettingsFile options)
        {
            FileOpenFlags changes = FileOpenFlags.None;
            if (PipeName != options.PipeName)
                changes |= FileOpenFlags.ReadOnly;
            if (Port != options.Port)
                changes |= FileOpenFlags.WriteOnly;
            if (Hosts != options.Hosts)
                changes |= FileOpenFlags.Truncate;
            PipeName = options.PipeName;
            Port = options.Port;
            Hosts = options.Hosts;
            return changes;
        }

        internal void Load(string path)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);
            XmlNode root = document.DocumentElement;
            PipeName = LogHelper.ReadAttribute(root, "Pipe", PipeName);
            Port = LogHelper.ReadAttribute(root, "Port", Port);
            Hosts = LogHelper.ReadAttribute(root, "Hosts", Hosts);
            LiveRefreshEnabled = LogHelper.ReadAttribute(root, "ServePipe", LiveRefreshEnabled);
            AutoPreviewEnabled = LogHelper.ReadAttribute(root, "ListenOnHosts", AutoPreviewEnabled);
            AutoViewsEnabled = LogHelper.ReadAttribute(root, "AutoViews", AutoViewsEnabled);
            foreach (XmlNode node in root.SelectNodes("View"))
            {
                LogConfig config = new LogConfig();
                config.LoadXml(node);
                sections.Add(config);
            }
            foreach (XmlNode node in root.SelectNodes("Find"))
            {
                LogFilter filter = new LogFilter();
                filter.LoadFromXml(node);
                typeFilters.Add(filter);
            }
            foreach (XmlNode node in root.SelectNodes("AutoView"))
            {
                RuleSpec rule = new RuleSpec();
                rule.Enabled = LogHelper.ReadAttribute(node, "Enabled", rule.Enabled);
                rule.Flags = (Attributes)LogHelper.ReadAttribute(node, "Fields", (int)rule.Flags);
                rule.Config.LoadXml(node.SelectSingleNode("View"));
                Filters.Add(rule);
            }
            SetPath(path);
        }

        /// <summary>
        /// The views the rules created are not saved.
        /// </summary>
        internal bool Save(string path)
        {
            XmlDocument document = new XmlDocument();
            XmlNode root = document.AppendChild(document.CreateElement("Project"));
            LogHelper.AppendAttribute(root, "Pipe", PipeName);
            LogHelper.AppendAttribute(root, "Port", Port);
            LogHelper.AppendAttribute(root, "Hosts", Hosts);
            LogHelper.AppendAttribute(root, "ServePipe", LiveRefreshEnabled);
            LogHelper.AppendAttribute(root, "ListenOnHosts", AutoPreviewEnabled);
            LogHelper.AppendAttribute(root, "AutoViews", AutoViewsEnabled);
            foreach (LogConfig config in sections)
            {
                if (!config.HasSummary())
                    config.SaveXml(LogHelper.AppendElement(root, "View"));
            }
            foreach (LogFilter filter in typeFilters)
                filter.SaveToXml(LogHelper.AppendElement(root, "Find"));
            foreach (RuleSpec rule in Filters)
            {
                XmlNode node = LogHelper.AppendElement(root, "AutoView");
                LogHelper.AppendAttribute(node, "Enabled", rule.Enabled);
                LogHelper.AppendAttribute(node, "Fields", (int)rule.Flags);
                rule.Config.SaveXml(LogHelper.AppendElement(node, "View"));
            }
            document.Save(path);
            SetPath(path);
            return true;
        }

        private void SetPath(string path)
        {
            filePath = path;
            Name = Path.GetFileNameWithoutExtension(path);
        }
    }
}
