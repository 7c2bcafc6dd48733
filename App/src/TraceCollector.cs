/*
 * Collects incoming log entries, numbers them and opens an extra log view for each distinct
 * combination of entry fields picked out by the project's enabled rules. Register handles each new
 * entry: it stamps an id, queues it in Pending, records its fields in the static indexes and, when
 * automatic views are on, opens views at once without reloading. FlushPending replays every queued
 * entry with reload on. SeenKeys is shared by both paths, so a key that has already produced a
 * view is skipped on later passes.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace App
{
  internal class TraceCollector
  {
    internal MainForm Session;
    /// <summary>
    /// Starts at zero and is raised before use, so the first registered entry gets id 1.
    /// </summary>
    internal uint SequenceCounter = 0;
    internal List<LogEntry> Pending = new List<LogEntry>();
    /// <summary>
    /// Used as a set of the rule keys that have already produced a view; the values are always
    /// null.
    /// </summary>
    internal Dictionary<string, object> SeenKeys = new Dictionary<string, object>();

    private LogFormatter formatter = new LogFormatter();
    /// <summary>
    /// Reused for every rule; OpenRuleViews resets its length to zero before building each key.
    /// </summary>
    private StringBuilder sb = new StringBuilder();

    internal TraceCollector(MainForm owner)
    {
      this.Session = owner;
      // These indexes are static, so each new collector empties the values that earlier instances
      // gathered.
      SessionNames.Clear();
      AppNames.Clear();
      HostNames.Clear();
      ThreadIndex.Clear();
      ProcessIndex.Clear();
    }

    /// <summary>
    /// Each static index is used as a set: Register writes null under each value it sees, so
    /// repeated values add nothing.
    /// </summary>
    internal static Dictionary<string, object> SessionNames =
      new Dictionary<string, object>();
    internal static Dictionary<string, object> AppNames =
      new Dictionary<string, object>();
    internal static Dictionary<string, object> HostNames =
      new Dictionary<string, object>();
    internal static Dictionary<int, object> ThreadIndex =
      new Dictionary<int, object>();
    internal static Dictionary<int, object> ProcessIndex =
      new Dictionary<int, object>();

    internal void UpdateView()
    {
      FlushPending();
    }

    internal void FlushPending()
    {
      if (!this.Session.project.AutoViewsEnabled)
      {
        return;
      }
      // Entries stay in Pending after this loop, so each flush walks the full history.
      foreach (LogEntry evt in this.Pending)
      {
        this.OpenRuleViews(evt, true);
      }
    }

    private void OpenRuleViews(LogEntry evt, bool reload)
    {
      foreach (RuleSpec filter in this.Session.project.Filters)
      {
        // Only rules with Enabled set produce views; the others are passed over.
        if (!filter.Enabled)
        {
          continue;
        }
        if (filter.Flags == 0)
        {
          continue;
        }
        // The key is built only from the fields the rule's flags select, with a marker before each
        // one. A rule with Attribute1 and Attribute6 set gives marker, source, marker, Level.
        this.sb.Length = 0;
        if ((filter.Flags & Attributes.Attribute1) != 0)
        {
          this.sb.Append(StringTable.ReadString(25376));
          this.sb.Append(evt.source);
        }
        if ((filter.Flags & Attributes.Attribute2) != 0)
        {
          this.sb.Append(StringTable.ReadString(25381));
          this.sb.Append(evt.category);
        }
        if ((filter.Flags & Attributes.Attribute3) != 0)
        {
          this.sb.Append(StringTable.ReadString(25386));
          this.sb.Append(evt.context);
        }
        if ((filter.Flags & Attributes.Attribute5) != 0)
        {
          this.sb.Append(StringTable.ReadString(25391));
          this.sb.Append(evt.sequence.ToString());
        }
        if ((filter.Flags & Attributes.Attribute4) != 0)
        {
          this.sb.Append(StringTable.ReadString(25396));
          this.sb.Append(evt.depth.ToString());
        }
        if ((filter.Flags & Attributes.Attribute6) != 0)
        {
          this.sb.Append(StringTable.ReadString(25401));
          this.sb.Append(evt.Level.ToString());
        }
        string s = this.sb.ToString();
        // An empty key opens no view. The key is also stored as the new view's Summary.
        if (!string.IsNullOrEmpty(s))
        {
          if (this.SeenKeys.ContainsKey(s))
          {
            continue;
          }

          // The rule's config name serves as the format template, so the view name is filled in
          // from this entry.
          formatter.formatTemplate = filter.Config.Name;
          string viewName = formatter.Format(evt);

          LogConfig viewConfig = new LogConfig();
          viewConfig.AddDefaultRule();
          viewConfig.Summary = s;
          viewConfig.CopyFrom(filter.Config);

          AddRuleFilters(filter, viewConfig, evt);

          // Name is written after CopyFrom and AddRuleFilters, so it is the last value set here.
          viewConfig.Name = viewName;

          LogTreeView view =
            this.Session.AddDocument(viewConfig, false);
          // The key is recorded only after the document is added.
          this.SeenKeys[s] = null;
          if (reload)
            view.ReloadLogs();
        }
      }
    }

    /// <summary>
    /// Each field the rule uses becomes an enabled filter that matches only this entry's single
    /// value.
    /// </summary>
    private void AddRuleFilters(RuleSpec
      filter, LogConfig config, LogEntry evt)
    {
      if (filter.UsesSource())
      {
        SessionFilter sessionFilter = (config.Filter
          .GetOrAdd(typeof(SessionFilter)) as SessionFilter);
        sessionFilter.Enabled = true;
        sessionFilter.Patterns = new string[1] { evt.source };
      }

      if (filter.UsesCategory())
      {
        AppNameFilter appNameFilter = (config.Filter
          .GetOrAdd(typeof(AppNameFilter)) as AppNameFilter);
        appNameFilter.Enabled = true;
        appNameFilter.Patterns = new string[1] { evt.category };
      }

      if (filter.UsesContext())
      {
        HostNameFilter hostNameFilter = (config.Filter
          .GetOrAdd(typeof(HostNameFilter)) as HostNameFilter);
        hostNameFilter.Enabled = true;
        hostNameFilter.Patterns = new string[1] { evt.context };
      }

      if (filter.UsesProcessId())
      {
        ProcessFilter processFilter = (config.Filter
          .GetOrAdd(typeof(ProcessFilter)) as ProcessFilter);
        processFilter.Enabled = true;
        processFilter.ProcessIDs = new int[1] { evt.depth };
      }

      if (filter.UsesThreadId())
      {
        ThreadFilter threadFilter = (config.Filter
          .GetOrAdd(typeof(ThreadFilter)) as ThreadFilter);
        threadFilter.Enabled = true;
        threadFilter.ThreadIDs = new int[1] { evt.sequence };
      }

      if (filter.UsesLevel())
      {
        LevelFilter levelFilter = (config.Filter
          .GetOrAdd(typeof(LevelFilter)) as LevelFilter);
        levelFilter.Enabled = true;
        // From and To are set to the same level, so the view shows only that level.
        levelFilter.From = levelFilter.To = evt.level;
      }
    }

    internal void Register(LogEntry evt)
    {
      // A console reset reloads the tabs and returns early, so it is not counted, queued or
      // indexed.
      if (evt.entryType == LogicNP.CryptoLogger.LogEntryType.ResetConsole)
      {
        Session.ReloadTabs();
        return;
      }

      this.SequenceCounter++;
      evt.id = this.SequenceCounter;
      this.Pending.Add(evt);

      SessionNames[evt.source] = null;
      AppNames[evt.category] = null;
      HostNames[evt.context] = null;
      ProcessIndex[evt.depth] = null;
      ThreadIndex[evt.sequence] = null;

      // Views opened here are not reloaded. FlushPending is the path that opens views with reload
      // on.
      if (Session.project.AutoViewsEnabled)
      {
        OpenRuleViews(evt, false);
      }
    }
  }
}
