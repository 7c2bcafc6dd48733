/*
 * Keeps one log view's settings (name, visible columns, entry filter, colour rules) and builds a
 * tree of TreeNodeData from the log entries that pass its filter. SetView must be called before
 * Reset or ReplaceEntries, since Reset rebinds the view. Entries come from a TraceCollector either
 * by a full rebuild or by incremental appends, tracked by comparing ProcessedCount with
 * SequenceCounter. EnterMethod entries open a nesting level and LeaveMethod entries close it, and
 * every added node is also chained through Sibling to the latest earlier simple-type node, which
 * BuildValueMap walks. Settings round-trip through XML and can be copied between configs.
 */
namespace App
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Xml;
    using LogicNP.CryptoLogger;

    internal class LogConfig
    {
        /// <summary>
        /// Counts only entries accepted by the filter since the last Reset, not every entry
        /// offered.
        /// </summary>
        internal int EntryCount;
        /// <summary>
        /// First node added after Reset; null until an entry passes the filter.
        /// </summary>
        internal TreeNodeData RootNode;
        /// <summary>
        /// Node created by Reset with a null record; top-level entries become its children.
        /// </summary>
        internal TreeNodeData BaseNode;
        /// <summary>
        /// Node that new entries are attached under; it moves down on EnterMethod and back up on
        /// LeaveMethod.
        /// </summary>
        internal TreeNodeData CurrentNode;
        /// <summary>
        /// Latest node whose entry is a simple type; head of the Sibling chain.
        /// </summary>
        internal TreeNodeData PreviousNode;
        internal TreeNodeData NewestNode;
        internal string Name;
        private LogTreeView view;
        /// <summary>
        /// Number of collector entries already consumed; AppendNewEntries resumes from this
        /// position.
        /// </summary>
        internal uint ProcessedCount;
        /// <summary>
        /// Set by AddEntry for each accepted entry; nothing in this class resets it.
        /// </summary>
        internal bool HasChanges;
        internal bool FilterEnabled = true;
        internal bool HighlightEnabled = true;
        /// <summary>
        /// Bit flags for the shown columns; stored in XML as an int.
        /// </summary>
        internal Options VisibleColumns = Options.Option1 | Options.Option2 | Options.Option5 | Options.Option6 | Options.Option8 | Options.Option9;
        internal LogFilter Filter = new LogFilter();
        internal List<LogRule> Rules = new List<LogRule>();
        internal bool Removable = true;
        internal string Summary = string.Empty;

        /// <summary>
        /// Rules are checked in list order and a later enabled match overwrites the colour of an
        /// earlier one, so the last matching rule wins. Returns false and leaves b untouched when
        /// HighlightEnabled is off or no enabled rule matches.
        /// </summary>
        internal bool TryGetColor(LogEntry a, ref Color b)
        {
            bool c = false;
            if (this.HighlightEnabled)
            {
                foreach (LogRule d in this.Rules)
                {
                    if (!d.Enabled)
                    {
                        continue;
                    }
                    if (d.Filter.IsMatch(a))
                    {
                        c = true;
                        b = d.Color;
                    }

                }
            }
            return c;
        }
        /// <summary>
        /// The added rule is disabled, so TryGetColor ignores it until it is enabled; its level
        /// filter spans Error to Fatal.
        /// </summary>
        internal void AddDefaultRule()
        {
            LogRule a = new LogRule();
            a.Name = StringTable.ReadString(25173);
            a.Enabled = false;
            LevelFilter b = a.Filter.CreateFilter(typeof(LevelFilter)) as LevelFilter;
            b.Enabled = true;
            b.From = LogEntryLevel.Error;
            b.To = LogEntryLevel.Fatal;
            this.Rules.Add(a);
        }

        internal void SetView(LogTreeView a)
        {
            this.view = a;
            // Reset calls BindData on the view, so the view must be stored first.
            this.Reset();
        }

        internal void Reset()
        {
            this.ProcessedCount = 0;
            this.BaseNode = new TreeNodeData(null);
            this.CurrentNode = this.BaseNode;
            this.PreviousNode = null;
            this.NewestNode = null;
            this.EntryCount = 0;
            this.RootNode = null;
            this.view.BindData();
        }

        /// <summary>
        /// All pending entries are added and then marked processed, so a later AppendNewEntries
        /// adds only newer ones.
        /// </summary>
        internal void ReplaceEntries(TraceCollector a)
        {
            this.Reset();
            this.AddEntries(a);
            this.ProcessedCount = a.SequenceCounter;
        }

        /// <summary>
        /// Does not advance ProcessedCount; callers that mix this with AppendNewEntries must set it
        /// themselves.
        /// </summary>
        internal void AddEntries(TraceCollector a)
        {
            foreach (LogEntry b in a.Pending)
            {
                this.AddEntry(b);
            }
        }

        internal void AppendNewEntries(TraceCollector a)
        {
            // Example: ProcessedCount 5 and SequenceCounter 8 adds Pending[5], [6] and [7], then
            // sets ProcessedCount to 8. Pending is read by position, so position b must hold the
            // b-th entry.
            if (this.ProcessedCount >= a.SequenceCounter)
            {
                return;
            }
            for (uint b = this.ProcessedCount; b < a.SequenceCounter; b++)
            {
                this.AddEntry(a.Pending[(int) b]);
            }
            this.ProcessedCount = a.SequenceCounter;
        }

        internal void AddEntry(LogEntry a)
        {
            // Rejected entries are dropped completely: not counted, not in the tree, not in the
            // Sibling chain. The filter applies at insertion, so changing it affects only later
            // entries until the tree is rebuilt.
            if (this.FilterEnabled && !this.Filter.IsMatch(a))
            {
                return;
            }
            this.HasChanges = true;
            this.EntryCount++;
            TreeNodeData b = null;
            switch (a.entryType)
            {
                case LogEntryType.EnterMethod:
                    b = this.CurrentNode.AddChild(a);
                    this.CurrentNode = b;
                    break;
                case LogEntryType.LeaveMethod:
                    // The leave entry is attached inside the method node it closes, then the level
                    // climbs to that node's parent; with no parent the current level is kept.
                    TreeNodeData c = this.CurrentNode.Parent;
                    b = this.CurrentNode.AddChild(a);
                    if (c != null)
                    {
                        this.CurrentNode = c;
                    }
                    break;
                default:
                    b = this.CurrentNode.AddChild(a);
                    break;
            }
            if (this.RootNode == null)
            {
                this.RootNode = b;
            }
            this.NewestNode = b;
            // Links to the latest earlier simple-type node regardless of nesting depth; only
            // simple-type nodes become the new chain head.
            b.Sibling = this.PreviousNode;
            if (a.IsSimpleType())
            {
                this.PreviousNode = b;
            }
        }

        /// <summary>
        /// Walks from a toward older nodes, so for each message the newest value wins. Example:
        /// chain x=3 then older x=1 yields x mapped to "3". Nodes that are not simple types are
        /// skipped.
        /// </summary>
        internal Dictionary<string, string> BuildValueMap(TreeNodeData a)
        {
            Dictionary<string, string> b = new Dictionary<string, string>();
            for (TreeNodeData c = a; c != null; c = c.Sibling)
            {
                if (c.GetRecord().IsSimpleType())
                {
                    if (!b.ContainsKey(c.GetRecord().message))
                    {
                        b[c.GetRecord().message] = c.GetRecord().logEntryValue.ToString();
                    }
                }
            }
            return b;
        }

        /// <summary>
        /// Copies settings only. The entry tree, FilterEnabled and HighlightEnabled are left as they
        /// are, and rules are cloned so edits here do not reach the source.
        /// </summary>
        internal void CopyFrom(LogConfig a)
        {
            this.Name = a.Name;
            this.VisibleColumns = a.VisibleColumns;
            this.Filter.CopyFrom(a.Filter);
            this.Removable = a.Removable;
            this.Rules.Clear();
            foreach (LogRule b in a.Rules)
            {
                this.Rules.Add(b.Clone());
            }
        }

        /// <summary>
        /// Current field values act as defaults for absent attributes. VisibleColumns round-trips as an
        /// int.
        /// </summary>
        internal void LoadXml(XmlNode a)
        {
            // Each setting uses the same attribute name id here as in SaveXml, so a saved node
            // loads back into the same fields.
            this.Name = LogHelper.ReadAttribute(a, StringTable.ReadString(6829), this.Name);
            this.FilterEnabled = LogHelper.ReadAttribute(a, StringTable.ReadString(25226), this.FilterEnabled);
            this.HighlightEnabled = LogHelper.ReadAttribute(a, StringTable.ReadString(25255), this.HighlightEnabled);
            this.VisibleColumns = (Options) LogHelper.ReadAttribute(a, StringTable.ReadString(25284), (int) this.VisibleColumns);
            this.Removable = LogHelper.ReadAttribute(a, StringTable.ReadString(25299), this.Removable);
            // Filter settings live in a child element that SaveXml writes under the same name.
            XmlNode b = a.SelectSingleNode(StringTable.ReadString(25324));
            this.Filter.LoadFromXml(b);
            this.LoadRules(a);
        }

        private void LoadRules(XmlNode a)
        {
            // Clearing first makes loading replace the rules; with no matching nodes the list ends
            // up empty.
            this.Rules.Clear();
            foreach (XmlNode b in a.SelectNodes(StringTable.ReadString(25347)))
            {
                LogRule c = new LogRule();
                c.LoadFromXml(b);
                this.Rules.Add(c);
            }
        }

        internal void SaveXml(XmlNode a)
        {
            LogHelper.AppendAttribute(a, StringTable.ReadString(6829), this.Name);
            LogHelper.AppendAttribute(a, StringTable.ReadString(25226), this.FilterEnabled);
            LogHelper.AppendAttribute(a, StringTable.ReadString(25255), this.HighlightEnabled);
            LogHelper.AppendAttribute(a, StringTable.ReadString(25284), (int) this.VisibleColumns);
            LogHelper.AppendAttribute(a, StringTable.ReadString(25299), this.Removable);
            XmlNode b = LogHelper.AppendElement(a, StringTable.ReadString(25324));
            this.Filter.SaveToXml(b);
            this.SaveRules(a);
        }

        /// <summary>
        /// One container element is appended and each rule writes itself into it in list order,
        /// which matters because the last matching rule decides the colour.
        /// </summary>
        internal void SaveRules(XmlNode a)
        {
            XmlNode b = LogHelper.AppendElement(a, StringTable.ReadString(15675));
            foreach (LogRule c in this.Rules)
            {
                c.SaveToXml(b);
            }
        }

        /// <summary>
        /// Summary starts empty, so this is false until something sets it.
        /// </summary>
        internal bool HasSummary() => 
            !string.IsNullOrEmpty(this.Summary);
    }
}
