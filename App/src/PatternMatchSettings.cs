using System;
using System.Collections.Generic;
using System.Xml;
using System.Text.RegularExpressions;
using System.Drawing.Design;
using System.ComponentModel;
using LogicNP.CryptoLogger;

namespace App
{
	/// <summary>
	/// Base settings for matching textual information (such as titles, host names, etc.)
	/// </summary>
	public class PatternFilter : LogFilter2
	{
		/// <summary>
		/// Patterns to match
		/// </summary>
		private string[] patterns = new string[0];
		/// <summary>
		/// Compiled matchers, one per entry in patterns and in the same order. They are rebuilt
		/// whenever Patterns, PatternType or IgnoreCase is set through its property, so they always
		/// reflect the current mode and case setting.
		/// </summary>
		private TextFilterBase[] matchPatterns = new TextFilterBase[0];
		private MatchMode patternType = App.MatchMode.Contains;
		private bool ignoreCase = true;

		/// <summary>
		/// Constructor
		/// </summary>
		public PatternFilter()
		{
		}

		#region Public Properties

		/// <summary>
		/// The patterns to match. (If multiple patterns are specified, the filter will match if any one is satisfied.)
		/// </summary>
		public virtual string[] Patterns
		{
			set
			{
				// A null assignment is stored as an empty array, so patterns is never null and the
				// loops here need no null check.
				if (value == null)
				{
					patterns = new string[0];
				}
				else
				{
					patterns = value;
				}

				// Rebuilds the matchers so they pick up the new pattern list.
				PopulateMatchPatterns();
			}
			get { return patterns; }
		}

		private void PopulateMatchPatterns()
		{
			// A fresh array sized to the current patterns replaces the old one. The matcher count
			// therefore always equals patterns.Length.
			matchPatterns = new TextFilterBase[patterns.Length];
			for (int i = 0; i < patterns.Length; i++)
			{
				// Only Exact, Contains and RegularExpression are tested explicitly. Every other
				// MatchMode value, including any added later, falls through to the wildcard
				// matcher.
				if (patternType == App.MatchMode.ExactMatch)
					matchPatterns[i] = new TextEqualsFilter(ignoreCase, patterns[i]);
				else if (patternType == App.MatchMode.Contains)
					matchPatterns[i] = new TextContainsFilter(ignoreCase, patterns[i]);
				else if (patternType == App.MatchMode.Regex)
					matchPatterns[i] = new TextRegexFilter(ignoreCase, patterns[i]);
				else
					matchPatterns[i] = new TextWildcardFilter(ignoreCase, patterns[i]);
			}
		}

		/// <summary>
		/// How the pattern string should be matched
		/// </summary>
		public virtual MatchMode PatternType
		{
			set
			{
				patternType = value;
				// The matchers hold the mode they were built with, so they have to be rebuilt when
				// it changes.
				PopulateMatchPatterns();
			}
			get { return patternType; }
		}

		/// <summary>
		/// If true, pattern matching will ignore case.
		/// </summary>
		public virtual bool IgnoreCase
		{
			set
			{
				ignoreCase = value;
				// Each matcher captures ignoreCase when it is constructed, so a change only takes
				// effect after this rebuild.
				PopulateMatchPatterns();
			}
			get { return ignoreCase; }
		}

		#endregion

		/// <summary>
		/// Used to determine if the specified text matches any of the patterns
		/// </summary>
		/// <param name="s">Text to match</param>
		/// <returns>True if any pattern matches</returns>
		public virtual bool IsMatch(string s)
		{
			// The patterns are combined with OR and the first match wins. With no patterns at all,
			// nothing matches and the method returns false.
			foreach (TextFilterBase pattern in matchPatterns)
			{
				if (pattern.MatchesText(s))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Serialize settings
		/// </summary>
		/// <param name="node">Node to write settings</param>
		public override void SaveToXml(XmlNode node)
		{
			// The base settings are written first, and this filter's attributes are added to the
			// same node.
			base.SaveToXml(node);

			LogHelper.AppendAttribute(node, "PatternType", patternType);
			LogHelper.AppendAttribute(node, "IgnoreCase", ignoreCase);
			LogHelper.AppendAttribute(node, "Patterns", LogHelper.JoinItems(patterns));
		}

		/// <summary>
		/// De-serialize settings
		/// </summary>
		/// <param name="node">Node that contains serialized settings</param>
		public override void LoadFromXml(XmlNode node)
		{
			// The base settings are read first, from the same node they were saved to.
			base.LoadFromXml(node);

			// A missing attribute reads as an empty string, which leaves the filter with no
			// patterns and matching nothing.
			string patternsString = LogHelper.ReadAttribute(node, "Patterns", string.Empty);
			// PatternType and IgnoreCase are written straight to their fields, so no rebuild
			// happens here. The single rebuild comes from the Patterns assignment below, after
			// both settings are loaded. If Patterns were assigned first, the matchers would be
			// built with the old mode and case setting.
			patternType = LogHelper.ReadAttribute<MatchMode>(node, "PatternType", patternType);
			ignoreCase = LogHelper.ReadAttribute(node, "IgnoreCase", ignoreCase);

			// Assigning through the property, not the field, is what rebuilds matchPatterns.
			Patterns = LogHelper.SplitTrimmed(patternsString);
		}

		internal override void CopyFrom(LogFilter2 f)
		{
			base.CopyFrom(f);

            PatternFilter source = f as PatternFilter;
			// As in LoadFromXml, the mode and case fields are set first without a rebuild.
			// Assigning Patterns last then builds the matchers once with the copied settings.
			this.patternType = source.patternType;
			this.ignoreCase = source.ignoreCase;

			// The source array is copied element by element, so later edits to one filter's array
			// do not show up in the other.
			string[] ps = new string[source.patterns.Length];
			for (int i = 0; i < source.patterns.Length; i++)
				ps[i] = source.patterns[i];
			Patterns = ps;
		}
	}

	/// <summary>
	/// Settings to match the session of a log entry
	/// </summary>
	public class SessionFilter : PatternFilter
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public SessionFilter()
		{
		}

		/// <summary>
		/// Used to determine if the specified log entry matches
		/// </summary>
		/// <param name="l">Log entry</param>
		/// <returns>True if the log entry matches these settings and should not be filtered</returns>
		public override bool IsMatch(LogEntry l)
		{
			// Sessions are matched against the entry's source field.
			return IsMatch(l.source);
		}

		/// <summary>
		/// The patterns to match. (If multiple patterns are specified, the filter will match if any one is satisfied.)
		/// </summary>
		[TypeConverter(typeof(StringArrayConverter))]
		[Editor(typeof(StringArrayEditor), typeof(UITypeEditor))]
		[Category("Matched Sessions")]
		public override string[] Patterns
		{
			set { base.Patterns = value; }
			get { return base.Patterns; }
		}

		/// <summary>
		/// How the pattern string should be matched
		/// </summary>
		[Category("Matched Sessions")]
		public override MatchMode PatternType
		{
			set { base.PatternType = value; }
			get { return base.PatternType; }
		}

		/// <summary>
		/// If true, pattern matching will ignore case.
		/// </summary>
		[Category("Matched Sessions")]
		public override bool IgnoreCase
		{
			set { base.IgnoreCase = value; }
			get { return base.IgnoreCase; }
		}

		/// <summary>
        /// String representation of these settings
		/// </summary>
		/// <returns>String representation of these settings</returns>
		public override string ToString() { return "Session Name Matching"; }
	}

	/// <summary>
	/// Settings to match application names
	/// </summary>
	public class AppNameFilter : PatternFilter
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public AppNameFilter()
		{
		}

		/// <summary>
		/// Used to determine if the specified log entry matches
		/// </summary>
		/// <param name="l">Log entry</param>
		/// <returns>True if the log entry matches these settings and should not be filtered</returns>
		public override bool IsMatch(LogEntry l)
		{
			// Application names are matched against the entry's category field.
			return IsMatch(l.category);
		}

		/// <summary>
		/// The patterns to match. (If multiple patterns are specified, the filter will match if any one is satisfied.)
		/// </summary>
		[TypeConverter(typeof(StringArrayConverter))]
		[Editor(typeof(StringArrayEditor), typeof(UITypeEditor))]
		[Category("Matched App Names")]
		public override string[] Patterns
		{
			set { base.Patterns = value; }
			get { return base.Patterns; }
		}

		/// <summary>
		/// How the pattern string should be matched
		/// </summary>
		[Category("Matched App Names")]
		public override MatchMode PatternType
		{
			set { base.PatternType = value; }
			get { return base.PatternType; }
		}

		/// <summary>
		/// If true, pattern matching will ignore case.
		/// </summary>
		[Category("Matched App Names")]
		public override bool IgnoreCase
		{
			set { base.IgnoreCase = value; }
			get { return base.IgnoreCase; }
		}

		/// <summary>
        /// String representation of these settings
		/// </summary>
		/// <returns>String representation of these settings</returns>
		public override string ToString() { return "LoggerHost Path Matching"; }
	}

	/// <summary>
	/// Settings to match host names
	/// </summary>
	public class HostNameFilter : PatternFilter
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public HostNameFilter()
		{
		}
		/// <summary>
		/// Used to determine if the specified log entry matches
		/// </summary>
		/// <param name="l">Log entry</param>
		/// <returns>True if the log entry matches these settings and should not be filtered</returns>
		public override bool IsMatch(LogEntry l)
		{
			// Host names are matched against the entry's context field.
			return IsMatch(l.context);
		}

		/// <summary>
		/// The patterns to match. (If multiple patterns are specified, the filter will match if any one is satisfied.)
		/// </summary>
		[TypeConverter(typeof(StringArrayConverter))]
		[Editor(typeof(StringArrayEditor), typeof(UITypeEditor))]
		[Category("Matched Host Names")]
		public override string[] Patterns
		{
			set { base.Patterns = value; }
			get { return base.Patterns; }
		}

		/// <summary>
		/// How the pattern string should be matched
		/// </summary>
		[Category("Matched Host Names")]
		public override MatchMode PatternType
		{
			set { base.PatternType = value; }
			get { return base.PatternType; }
		}

		/// <summary>
		/// If true, pattern matching will ignore case.
		/// </summary>
		[Category("Matched Host Names")]
		public override bool IgnoreCase
		{
			set { base.IgnoreCase = value; }
			get { return base.IgnoreCase; }
		}

		/// <summary>
        /// String representation of these settings
		/// </summary>
		/// <returns>String representation of these settings</returns>
		public override string ToString() { return "Machine Name Matching"; }
	}

	/// <summary>
	/// Settings to match titles
	/// </summary>
	public class WindowTitleFilter : PatternFilter
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public WindowTitleFilter()
		{
		}

		/// <summary>
		/// Used to determine if the specified log entry matches
		/// </summary>
		/// <param name="l">Log entry</param>
		/// <returns>True if the log entry matches these settings and should not be filtered</returns>
		public override bool IsMatch(LogEntry l)
		{
			// Titles are matched against the entry's message field.
			return IsMatch(l.message);
		}

		/// <summary>
		/// The patterns to match. (If multiple patterns are specified, the filter will match if any one is satisfied.)
		/// </summary>
		[TypeConverter(typeof(StringArrayConverter))]
		[Editor(typeof(StringArrayEditor), typeof(UITypeEditor))]
		[Category("Matched Titles")]
		public override string[] Patterns
		{
			set { base.Patterns = value; }
			get { return base.Patterns; }
		}

		/// <summary>
		/// How the pattern string should be matched
		/// </summary>
		[Category("Matched Titles")]
		public override MatchMode PatternType
		{
			set { base.PatternType = value; }
			get { return base.PatternType; }
		}

		/// <summary>
		/// If true, pattern matching will ignore case.
		/// </summary>
		[Category("Matched Titles")]
		public override bool IgnoreCase
		{
			set { base.IgnoreCase = value; }
			get { return base.IgnoreCase; }
		}

		/// <summary>
		/// String representation of these settings
		/// </summary>
		/// <returns>String representation of these settings</returns>
		public override string ToString() { return StringTable.ReadString(30013); }
	}

	/// <summary>
	/// Settings to match thread IDs
	/// </summary>
	public class ThreadFilter : LogFilter2
	{
		private int[] threadIDs = new int[0];

		/// <summary>
		/// Constructor
		/// </summary>
		public ThreadFilter()
		{
		}

		/// <summary>
		/// The thread IDs to match
		/// </summary>
		[TypeConverter(typeof(IntArrayConverter))]
		[Category("Matched Threads")]
		[Description("Test test")]
		[Editor(typeof(IntArrayEditor), typeof(UITypeEditor))]
		public int[] ThreadIDs
		{
			set
			{
				// A null assignment is stored as an empty list, which matches no entry. The return
				// stops the null from being stored.
				if (value == null)
				{
					threadIDs = new int[0];
					return;
				}
				threadIDs = value;
			}
			get { return threadIDs; }
		}

		/// <summary>
		/// Used to determine if the specified log entry matches
		/// </summary>
		/// <param name="l">Log entry</param>
		/// <returns>True if the log entry matches these settings and should not be filtered</returns>
		public override bool IsMatch(LogEntry l)
		{
			// Each entry's sequence field is compared against the listed IDs. An empty list
			// matches nothing.
			foreach (int id in threadIDs)
			{
				if (l.sequence == id)
					return true;
			}
			return false;
		}

		/// <summary>
		/// String representation of these settings
		/// </summary>
		/// <returns>String representation of these settings</returns>
		public override string ToString() { return StringTable.ReadString(30042); }

		/// <summary>
		/// Serialize settings
		/// </summary>
		/// <param name="node">Node to write settings</param>
		public override void SaveToXml(XmlNode node)
		{
			base.SaveToXml(node);

			LogHelper.AppendAttribute(node, StringTable.ReadString(30079), LogHelper.JoinItems(threadIDs));
		}

		/// <summary>
		/// De-serialize settings
		/// </summary>
		/// <param name="node">Node that contains serialized settings</param>
		public override void LoadFromXml(XmlNode node)
		{
			base.LoadFromXml(node);

			string idsString = LogHelper.ReadAttribute(node, StringTable.ReadString(30079), string.Empty);
			string[] parts = LogHelper.SplitTrimmed(idsString);
			List<int> ids = new List<int>();
			foreach (string part in parts)
			{
				int id;
				// Parts that do not parse as an int are dropped silently instead of failing the
				// load. For example, parts "3", "x", "7" give the IDs 3 and 7.
				if (int.TryParse(part, out id))
					ids.Add(id);
			}
			ThreadIDs = ids.ToArray();
		}

		internal override void CopyFrom(LogFilter2 f)
		{
			base.CopyFrom(f);

			ThreadFilter tf = f as ThreadFilter;
			// A new array is allocated, so the copy and the source filter never share one ID list.
			threadIDs = new int[tf.threadIDs.Length];
			for (int i = 0; i < tf.threadIDs.Length; i++)
				threadIDs[i] = tf.threadIDs[i];
		}
	}

	/// <summary>
	/// Settings to match process IDs
	/// </summary>
	public class ProcessFilter : LogFilter2
	{
		private int[] processIDs = new int[0];

		/// <summary>
		/// Constructor
		/// </summary>
		public ProcessFilter()
		{
		}

		/// <summary>
		/// The process IDs to match
		/// </summary>
		[TypeConverter(typeof(IntArrayConverter))]
		[Editor(typeof(IntArrayEditor), typeof(UITypeEditor))]
		[Category("Matched Processes")]
		public int[] ProcessIDs
		{
			set
			{
				// As with ThreadIDs, null becomes an empty list, which matches no entry.
				if (value == null)
				{
					processIDs = new int[0];
					return;
				}
				processIDs = value;
			}
			get { return processIDs; }
		}

		/// <summary>
		/// Used to determine if the specified log entry matches
		/// </summary>
		/// <param name="l">Log entry</param>
		/// <returns>True if the log entry matches these settings and should not be filtered</returns>
		public override bool IsMatch(LogEntry l)
		{
			// The process IDs are compared against the entry's depth field. An empty list matches
			// nothing.
			foreach (int id in processIDs)
			{
				if (l.depth == id)
					return true;
			}
			return false;
		}

		/// <summary>
		/// String representation of these settings
		/// </summary>
		/// <returns>String representation of these settings</returns>
		public override string ToString() { return StringTable.ReadString(30098); }

		/// <summary>
		/// Serialize settings
		/// </summary>
		/// <param name="node">Node to write settings</param>
		public override void SaveToXml(XmlNode node)
		{
			base.SaveToXml(node);

			LogHelper.AppendAttribute(node, StringTable.ReadString(30137), LogHelper.JoinItems(processIDs));
		}

		/// <summary>
		/// De-serialize settings
		/// </summary>
		/// <param name="node">Node that contains serialized settings</param>
		public override void LoadFromXml(XmlNode node)
		{
			base.LoadFromXml(node);

			string idsString = LogHelper.ReadAttribute(node, StringTable.ReadString(30137), string.Empty);
			string[] parts = LogHelper.SplitTrimmed(idsString);
			List<int> ids = new List<int>();
			foreach (string part in parts)
			{
				int id;
				// Parts that do not parse as an int are skipped rather than aborting the load.
				if (int.TryParse(part, out id))
					ids.Add(id);
			}
			ProcessIDs = ids.ToArray();
		}

		internal override void CopyFrom(LogFilter2 f)
		{
			base.CopyFrom(f);

			ProcessFilter pf = f as ProcessFilter;
			// A new array is allocated, so the copy and the source filter never share one ID list.
			processIDs = new int[pf.processIDs.Length];
			for (int i = 0; i < pf.processIDs.Length; i++)
				processIDs[i] = pf.processIDs[i];
		}
	}

	/// <summary>
	/// Settings to match method enter and leave entries
	/// </summary>
	public class LogEntryTypeFilter : LogFilter2
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public LogEntryTypeFilter()
		{
		}

		/// <summary>
		/// Used to determine if the specified log entry matches
		/// </summary>
		/// <param name="l">Log entry</param>
		/// <returns>True if the log entry matches these settings and should not be filtered</returns>
		public override bool IsMatch(LogEntry l)
		{
			// Only method-enter and method-leave entries match. Every other entry type returns
			// false.
			if (l.entryType == LogEntryType.EnterMethod)
				return true;
			return l.entryType == LogEntryType.LeaveMethod;
		}

		/// <summary>
		/// String representation of these settings
		/// </summary>
		/// <returns>String representation of these settings</returns>
		public override string ToString() { return StringTable.ReadString(30158); }
	}

    /// <summary>
    /// Settings to match an ID
    /// </summary>
    public class IdFilter : LogFilter2
    {
        uint sequenceNumber;

        /// <summary>
        /// Constructor
        /// </summary>
        public IdFilter()
        {
            // UInt32.MaxValue stands for "no ID set" and makes every entry match. As a result, an
            // entry whose id equals that value cannot be selected on its own.
            sequenceNumber = UInt32.MaxValue;
        }

        /// <summary>
        /// The ID to match with
        /// </summary>
        [Category("Matched ID")]
        public uint ID
        {
            set { sequenceNumber = value; }
            get { return sequenceNumber; }
        }

        /// <summary>
        /// Used to determine if the specified log entry matches
        /// </summary>
        /// <param name="l">Log entry</param>
        /// <returns>True if the log entry matches these settings and should not be filtered</returns>
        public override bool IsMatch(LogEntry l)
        {
            // With the default 4294967295 every entry passes. If ID is 42, only entries whose
            // id is 42 pass.
            return sequenceNumber == UInt32.MaxValue || sequenceNumber == l.id;
        }

        /// <summary>
        /// Serialize settings
        /// </summary>
        /// <param name="node">Node to write settings</param>
        public override void SaveToXml(XmlNode node)
        {
            base.SaveToXml(node);

            LogHelper.AppendAttribute(node, "ID", sequenceNumber.ToString());
        }

        /// <summary>
        /// De-serialize settings
        /// </summary>
        /// <param name="node">Node that contains serialized settings</param>
        public override void LoadFromXml(XmlNode node)
        {
            base.LoadFromXml(node);

            // When the attribute is missing, the current value is kept. For a new filter that is
            // the match-all default.
            sequenceNumber = LogHelper.ReadAttribute(node, "ID", sequenceNumber);
        }

        /// <summary>
        /// String representation of these settings
        /// </summary>
        /// <returns>String representation of these settings</returns>
        public override string ToString() { return "Sequence Number Match"; }

        internal override void CopyFrom(LogFilter2 f)
        {
            base.CopyFrom(f);

            IdFilter source = f as IdFilter;
            // The value is copied, so the two filters do not share state.
            this.sequenceNumber = source.sequenceNumber;
        }
    }
}
