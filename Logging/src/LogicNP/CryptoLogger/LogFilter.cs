using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;
using Logging;

namespace LogicNP.CryptoLogger
{
	#region LogFilter classes.

	/// <summary>
	/// Provides the base class for all the log filter classes.
	/// Use any of the concrete filter classes to filter log entries for targets.
	/// For more details, see TypeFilter, LevelFilter, TimeStampFilter, AndFilter and OrFilter classes.
	/// </summary>
	public class LogFilter
	{
		private MatchMode m_mode = MatchMode.Normal;

		/// <summary>
		/// Creates an instances of a log filter.
		/// </summary>
		public LogFilter()
		{
		}

		/// <summary>
		/// Provides setting for changing the log filter mode. Toggling between Accept and Reject.
		/// </summary>
		[Category("Match Mode")]
		public MatchMode MatchMode
		{
			get
			{
				return m_mode;
			}
			set
			{
				m_mode = value;
			}
		}

		/// <summary>
		/// Invert mode inverts IsMatch, so a base filter, which never matches, rejects nothing in
		/// Normal mode and everything in Invert mode.
		/// </summary>
		internal bool Rejects(LogEntry le)
		{
			bool matched = IsMatch(le);

			if(m_mode == MatchMode.Normal)
				return matched;
			else
				return !matched;
		}

		/// <summary>
		/// Returns whether a specified object matches this log filter or not.
		/// This method may be overriden to writes your owner log filtering logic.
		/// </summary>
		public virtual bool IsMatch(LogEntry le)
		{
			return false;
		}

		/// <summary>
		/// Saves the current object's setting to a setting node.
		/// </summary>
		/// <param name="filterNode">The setting node to save the object's state. Can be null.</param>
		public virtual void SaveSettings(XmlNode filterNode)
		{
			string className = null;

			Type type = this.GetType();
			// Filters from this assembly are saved by short type name and all others by
			// assembly-qualified name, so loading must resolve both forms.
			if(type.Assembly.Equals(typeof(LogFilter).Assembly))
				className = type.Name;
			else
				className = type.AssemblyQualifiedName;

			XmlSettings.SetAttribute(filterNode, StringPool.ReadPooledString(4292), className);
			XmlSettings.SetAttribute(filterNode, StringPool.ReadPooledString(8105), m_mode);
		}

		/// <summary>
		/// Loads the object's state from a setting node.
		/// </summary>
		/// <param name="filterNode">The setting node to load the object's state from. Can be null.</param>
		public virtual void LoadSettings(XmlNode filterNode)
		{
			m_mode = XmlSettings.ReadValue<MatchMode>(filterNode, StringPool.ReadPooledString(8105), m_mode);
		}

		/// <summary>
		/// Clone needs a public parameterless constructor on the runtime type, and every subclass
		/// must override CopyFrom to carry its own fields.
		/// </summary>
		internal LogFilter Clone()
		{
			LogFilter lf = Activator.CreateInstance(GetType()) as LogFilter;
			lf.CopyFrom(this);
			return lf;
		}

		internal virtual void CopyFrom(LogFilter l)
		{
			m_mode = l.m_mode;
		}
	}

	/// <summary>
	/// Provides TypeFilter component to filter log entries based on the log entry type.
	/// </summary>
	public sealed class TypeFilter: LogFilter
	{
		private Dictionary<LogEntryType, object> m_types = new Dictionary<LogEntryType, object>();

		/// <summary>
		/// Constructs a filter for filtering log entries.
		/// </summary>
		public TypeFilter()
		{
			// Every value from 0 to 32 is registered as a key, so a new TypeFilter matches every
			// entry type in that range.
			for(int i = 0; i < 33; i++)
				m_types[(LogEntryType)i] = null;
		}

		/// <summary>
		/// Returns whether a specified object matches this log type filter according to its types.
		/// </summary>
		/// <returns>True if the Type property matches one of the log entry types that has been set;
		/// false otherwise.</returns>
		public override bool IsMatch(LogEntry le)
		{
			// Only key presence counts; the dictionary values are always null and unused.
			return m_types.ContainsKey(le.entryType);
        }

		/// <summary>
		/// Saves the current object's setting to a setting node.
		/// </summary>
		/// <param name="filterNode">The setting node to save the object's state. Can be null.</param>
		public override void SaveSettings(XmlNode filterNode)
		{
			base.SaveSettings(filterNode);

			XmlSettings.SetAttribute(filterNode, StringPool.ReadPooledString(8124), XmlSettings.ToString(m_types.Keys));
		}

		/// <summary>
		/// Loads the object's state from a setting node.
		/// </summary>
		/// <param name="filterNode">The setting node to load the object's state from. Can be null.</param>
		public override void LoadSettings(XmlNode filterNode)
		{
			base.LoadSettings(filterNode);

			string types = XmlSettings.ReadValue(filterNode, StringPool.ReadPooledString(8124), string.Empty);
			string[] names = XmlSettings.FromString(types);

			// The set is cleared before parsing, so a missing or empty attribute leaves a filter
			// that matches no type, and unknown names are skipped silently.
			m_types.Clear();
			foreach(string n in names)
			{
				try
				{
					LogEntryType let = (LogEntryType)Enum.Parse(typeof(LogEntryType), n);
					m_types[let] = null;
				}
				catch {}
			}
		}

		/// <summary>
		/// Provides access to the match types.
		/// </summary>
		public Dictionary<LogEntryType, object> Types
		{
			get
			{
				return m_types;
			}
			// The setter keeps the caller's dictionary itself, so later changes to it alter this
			// filter.
			set
			{
				m_types = value;
			}
		}

		/// <summary>
		/// Returns a string representation of this object.
		/// </summary>
		public override string ToString()
		{
			return StringPool.ReadPooledString(8135);
		}

		internal override void CopyFrom(LogFilter l)
		{
			base.CopyFrom (l);
			TypeFilter tf = l as TypeFilter;

			m_types.Clear();
			// Keys are copied into this filter's own dictionary, so the clone does not share the
			// source's set.
			foreach(LogEntryType let in tf.m_types.Keys)
				m_types[let] = null;
		}
	}

	/// <summary>
	/// Provides Level filter component to filter log entries based on the log entry level.
	/// </summary>
	public sealed class LevelFilter: LogFilter
	{
		private LogEntryLevel m_lowerLevel;
		private LogEntryLevel m_upperLevel;

		/// <summary>
		/// Creates a log entry level filter.
		/// </summary>
		public LevelFilter()
		{
			m_lowerLevel = LogEntryLevel.Debug;
			m_upperLevel = LogEntryLevel.Fatal;
		}

		/// <summary>
		/// Provides settings for specifying the maximum log level to include.
		/// </summary>
		[Category("Matched Levels")]
		public LogEntryLevel To
		{
			get
			{
				return m_upperLevel;
			}
			set
			{
				m_upperLevel = value;
			}
		}

		/// <summary>
		/// Provides settings for specifying the minimum log level to include.
		/// </summary>
		[Category("Matched Levels")]
		public LogEntryLevel From
		{
			get
			{
				return m_lowerLevel;
			}
			set
			{
				m_lowerLevel = value;
			}
		}

		/// <summary>
		/// Returns whether a specified object matches this log level filter.
		/// </summary>
		public override bool IsMatch(LogEntry le)
		{
			// Both bounds are inclusive; with From above To no level matches.
			if(le.level < m_lowerLevel)
				return false;

			return le.level <= m_upperLevel;
		}

		/// <summary>
		/// Saves the current object's setting to a setting node.
		/// </summary>
		/// <param name="filterNode">The setting node to save the object's state. Can be null.</param>
		public override void SaveSettings(XmlNode filterNode)
		{
			base.SaveSettings(filterNode);

			XmlSettings.SetAttribute(filterNode, StringPool.ReadPooledString(8162), m_lowerLevel);
			XmlSettings.SetAttribute(filterNode, StringPool.ReadPooledString(8171), m_upperLevel);
		}

		/// <summary>
		/// Loads the object's state from a setting node.
		/// </summary>
		/// <param name="filterNode">The setting node to load the object's state from. Can be null.</param>
		public override void LoadSettings(XmlNode filterNode)
		{
			base.LoadSettings(filterNode);

			m_lowerLevel = XmlSettings.ReadValue<LogEntryLevel>(filterNode, StringPool.ReadPooledString(8162), m_lowerLevel);
			m_upperLevel = XmlSettings.ReadValue<LogEntryLevel>(filterNode, StringPool.ReadPooledString(8171), m_upperLevel);
		}

		/// <summary>
		/// Returns a string representation of this object.
		/// </summary>
		public override string ToString()
		{
			return StringPool.ReadPooledString(8176);
		}

		internal override void CopyFrom(LogFilter l)
		{
			base.CopyFrom (l);
			LevelFilter tf = l as LevelFilter;

			m_lowerLevel = tf.m_lowerLevel;
			m_upperLevel = tf.m_upperLevel;
		}
	}

	/// <summary>
	/// Provides TimeStamp filter component to filter log entries based on the log entry timestamp.
	/// </summary>
	public sealed class TimeStampFilter: LogFilter
	{
		private DateTime m_lowerTimeStamp;
		private DateTime m_upperTimeStamp;

        /// <summary>
        /// These defaults bound the range from 2000-01-01 to 2050-01-01; entries outside it do not
        /// match a new filter.
        /// </summary>
        static private DateTime DefaultFrom = new DateTime(2000, 01, 01);
		static private DateTime DefaultTo = new DateTime(2050, 01, 01);

		/// <summary>
		/// Creates a log entry timestamp filter.
		/// </summary>
		public TimeStampFilter()
		{
			m_lowerTimeStamp = DefaultFrom;
			m_upperTimeStamp = DefaultTo;
		}

		/// <summary>
		/// Provides settings for specifying the latest date and time to include in the filter.
		/// </summary>
		[Category("Matched Timestamps")]
		public DateTime To
		{
			get
			{
				return m_upperTimeStamp;
			}
			set
			{
				m_upperTimeStamp = value;
			}
		}

		/// <summary>
		/// Provides settings for specifying the earliest date and time to include in the filter.
		/// </summary>
		[Category("Matched Timestamps")]
		public DateTime From
		{
			get
			{
				return m_lowerTimeStamp;
			}
			set
			{
				m_lowerTimeStamp = value;
			}
		}

		/// <summary>
		/// Returns whether a specified object matches this log time stamp filter.
		/// </summary>
		public override bool IsMatch(LogEntry le)
		{
			if(le.timeStamp >= m_lowerTimeStamp)
				return le.timeStamp <= m_upperTimeStamp;

			return false;
		}

		/// <summary>
		/// Saves the current object's setting to a setting node.
		/// </summary>
		/// <param name="filterNode">The setting node to save the object's state. Can be null.</param>
		public override void SaveSettings(XmlNode filterNode)
		{
			base.SaveSettings(filterNode);

			// Timestamps are stored as raw tick counts, and the attribute names are the same ones
			// LevelFilter uses for its bounds.
			XmlSettings.SetAttribute(filterNode, StringPool.ReadPooledString(8162), m_lowerTimeStamp.Ticks.ToString());
			XmlSettings.SetAttribute(filterNode, StringPool.ReadPooledString(8171), m_upperTimeStamp.Ticks.ToString());
		}

		/// <summary>
		/// Loads the object's state from a setting node.
		/// </summary>
		/// <param name="filterNode">The setting node to load the object's state from. Can be null.</param>
		public override void LoadSettings(XmlNode filterNode)
		{
			base.LoadSettings(filterNode);
			// A missing attribute falls back to the default bound, not to the value held before
			// loading.
			m_lowerTimeStamp = new DateTime(XmlSettings.ReadValue(filterNode, StringPool.ReadPooledString(8162), DefaultFrom.Ticks));
			m_upperTimeStamp = new DateTime(XmlSettings.ReadValue(filterNode, StringPool.ReadPooledString(8171), DefaultTo.Ticks));
		}

		/// <summary>
		/// Returns a string representation of this object.
		/// </summary>
		public override string ToString()
		{
			return StringPool.ReadPooledString(8205);
		}


		internal override void CopyFrom(LogFilter l)
		{
			base.CopyFrom (l);
			TimeStampFilter tf = l as TimeStampFilter;

			m_lowerTimeStamp = tf.m_lowerTimeStamp;
			m_upperTimeStamp = tf.m_upperTimeStamp;
		}
	}

	/// <summary>
	/// Provides an AndFilter component. An AndFilter is actually a collection of two filters (Filter1 and Filter2 properties)
	/// which are applied if and only if both of the two filters returns true.
	/// </summary>
	public sealed class AndFilter: LogFilter
	{
		private LogFilter m_filter1 = null;
		private LogFilter m_filter2 = null;

		/// <summary>
		/// Constructs a new AndFilter instance.
		/// </summary>
		public AndFilter(): base()
		{
		}

		/// <summary>
		/// Provides settings for specifying the second subfilter.
		/// </summary>
		public LogFilter Filter2
		{
			get
			{
				return m_filter2;
			}
			set
			{
				m_filter2 = value;
			}
		}

		/// <summary>
		/// Provides settings for specifying the first subfilter.
		/// </summary>
		public LogFilter Filter1
		{
			get
			{
				return m_filter1;
			}
			set
			{
				m_filter1 = value;
			}
		}

		/// <summary>
		/// Returns whether a specified object matches this filter.
		/// </summary>
		public override bool IsMatch(LogEntry le)
		{
			// A missing subfilter makes the AND never match. Subfilters are tested with IsMatch,
			// so their own MatchMode is not applied.
			if(m_filter1 == null || m_filter2 == null)
				return false;

			if(m_filter1.IsMatch(le))
				return m_filter2.IsMatch(le);

			return false;
		}

		/// <summary>
		/// Saves the current object's setting to a setting node.
		/// </summary>
		/// <param name="filterNode">The setting node to save the object's state. Can be null.</param>
		public override void SaveSettings(XmlNode filterNode)
		{
			base.SaveSettings(filterNode);

			// Each subfilter is written into its own child node; an unset one leaves its node empty,
			// which loads back as unset.
			XmlNode filterNode1 = XmlSettings.AppendElement(filterNode, StringPool.ReadPooledString(8242));
			if(m_filter1 != null)
				m_filter1.SaveSettings(filterNode1);

			XmlNode filterNode2 = XmlSettings.AppendElement(filterNode, StringPool.ReadPooledString(8257));
			if(m_filter2 != null)
				m_filter2.SaveSettings(filterNode2);
		}

		/// <summary>
		/// Loads the object's state from a setting node.
		/// </summary>
		/// <param name="filterNode">The setting node to load the object's state from. Can be null.</param>
		public override void LoadSettings(XmlNode filterNode)
		{
			base.LoadSettings(filterNode);

			// The first and last children are read as the two subfilters; with a single child both
			// take that node.
			XmlNode filterNode1 = filterNode.FirstChild;
			if(filterNode1 != null)
				m_filter1 = Logger.CreateFilter(filterNode1);

			XmlNode filterNode2 = filterNode.LastChild;
			if(filterNode2 != null)
				m_filter2 = Logger.CreateFilter(filterNode2);
		}

		internal override void CopyFrom(LogFilter l)
		{
			base.CopyFrom (l);
			AndFilter tf = l as AndFilter;

			// Deep-copies both subfilters; an unset one stays unset.
			m_filter1 = tf.m_filter1 == null ? null : tf.m_filter1.Clone();
			m_filter2 = tf.m_filter2 == null ? null : tf.m_filter2.Clone();
		}
	}

	/// <summary>
	/// Provides an OrFilter component. An OrFilter is actually a collection of two filters (Filter1 and Filter2 properties)
	/// which matches if either of the two filters matches.
	/// </summary>
	public sealed class OrFilter: LogFilter
	{
		private LogFilter m_filter1 = null;
		private LogFilter m_filter2 = null;

		/// <summary>
		/// Constructs a new OrFilter instance.
		/// </summary>
		public OrFilter(): base()
		{
		}

		/// <summary>
		/// Provides settings for specifying the second subfilter.
		/// </summary>
		public LogFilter Filter2
		{
			get
			{
				return m_filter2;
			}
			set
			{
				m_filter2 = value;
			}
		}

		/// <summary>
		/// Provides settings for specifying the first subfilter.
		/// </summary>
		public LogFilter Filter1
		{
			get
			{
				return m_filter1;
			}
			set
			{
				m_filter1 = value;
			}
		}

		/// <summary>
		/// Returns whether a specified object matches this filter.
		/// </summary>
		public override bool IsMatch(LogEntry le)
		{
			// A missing subfilter makes the OR never match, even if the other subfilter would.
			if(m_filter1 == null || m_filter2 == null)
				return false;

			if(!m_filter1.IsMatch(le))
				return m_filter2.IsMatch(le);

			return true;
		}

		/// <summary>
		/// Saves the current object's setting to a setting node.
		/// </summary>
		/// <param name="filterNode">The setting node to save the object's state. Can be null.</param>
		public override void SaveSettings(XmlNode filterNode)
		{
			base.SaveSettings(filterNode);

			XmlNode filterNode1 = XmlSettings.AppendElement(filterNode, StringPool.ReadPooledString(8242));
			if(m_filter1 != null)
				m_filter1.SaveSettings(filterNode1);

			XmlNode filterNode2 = XmlSettings.AppendElement(filterNode, StringPool.ReadPooledString(8257));
			if(m_filter2 != null)
				m_filter2.SaveSettings(filterNode2);
		}

		/// <summary>
		/// Loads the object's state from a setting node.
		/// </summary>
		/// <param name="filterNode">The setting node to load the object's state from. Can be null.</param>
		public override void LoadSettings(XmlNode filterNode)
		{
			base.LoadSettings(filterNode);

			// Same child layout as AndFilter: first child is Filter1, last child is Filter2.
			XmlNode filterNode1 = filterNode.FirstChild;
			if(filterNode1 != null)
				m_filter1 = Logger.CreateFilter(filterNode1);

			XmlNode filterNode2 = filterNode.LastChild;
			if(filterNode2 != null)
				m_filter2 = Logger.CreateFilter(filterNode2);
		}

		internal override void CopyFrom(LogFilter l)
		{
			base.CopyFrom (l);
			OrFilter tf = l as OrFilter;

			m_filter1 = tf.m_filter1 == null ? null : tf.m_filter1.Clone();
			m_filter2 = tf.m_filter2 == null ? null : tf.m_filter2.Clone();
		}
	}
	#endregion
}
