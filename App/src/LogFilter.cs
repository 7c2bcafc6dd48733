using System;
using System.Collections.Generic;
using System.Xml;

namespace App
{
    /// <summary>
    /// The filters of a view, a rule or a search, at most one of each type. An entry matches when
    /// every active filter (Enabled set) matches it, so a set with no active filter matches all.
    /// </summary>
    internal class LogFilter
    {
        List<LogFilter2> filters = new List<LogFilter2>();

        public LogFilter()
        {
        }

        internal List<LogFilter2> Filters
        {
            get { return filters; }
        }

        internal bool IsMatch(LogEntry entry)
        {
            foreach (LogFilter2 filter in filters)
            {
                if (filter.Enabled && !filter.Matches(entry))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the filter of the given type, adding a new one when there is none yet.
        /// </summary>
        internal LogFilter2 AddFilter(Type type)
        {
            foreach (LogFilter2 filter in filters)
            {
                if (filter.GetType() == type)
                    return filter;
            }
            LogFilter2 added = Activator.CreateInstance(type) as LogFilter2;
            filters.Add(added);
            return added;
        }

        internal LogFilter2 CreateFilter(Type type)
        {
            return AddFilter(type);
        }

        internal LogFilter2 GetOrAdd(Type type)
        {
            return AddFilter(type);
        }

        /// <summary>
        /// Copies clones of the filters, so edits to this set do not reach the source.
        /// </summary>
        internal void CopyFrom(LogFilter source)
        {
            filters.Clear();
            foreach (LogFilter2 filter in source.filters)
                filters.Add(filter.Clone());
        }

        /// <summary>
        /// Each filter is a child element written as the manager writes its filters; children
        /// whose type cannot be created are skipped.
        /// </summary>
        internal void LoadFromXml(XmlNode node)
        {
            filters.Clear();
            foreach (XmlNode child in node.ChildNodes)
            {
                LogFilter2 filter = LogManager.CreateFilter(child);
                if (filter != null)
                    filters.Add(filter);
            }
        }

        internal void SaveToXml(XmlNode node)
        {
            foreach (LogFilter2 filter in filters)
                filter.SaveToXml(LogHelper.AppendElement(node, StringTable.ReadString(22770)));
        }
    }
}
