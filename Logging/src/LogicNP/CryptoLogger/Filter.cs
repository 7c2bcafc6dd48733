/*
 * Filters decide whether a log entry passes by testing one of its fields against configured
 * values. StringFilter holds patterns, a pattern type and a case flag, and rebuilds an array of
 * matchers whenever any of the three is set. The session, application, host and title filters each
 * pick a string field of the entry and pass it to that matcher array. The thread and process ID
 * filters instead accept an entry whose ID equals any listed value. Each filter saves and loads
 * its settings as XML attributes after the base class does, and can copy settings from another
 * filter of the same type.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using Logging;

namespace LogicNP.CryptoLogger
{
	/// <summary>
	/// A LogFilter determines whether a log message is logged or not using a policy.
	/// </summary>
	public class StringFilter : LogFilter
	{
		/// <summary>
		/// Starts empty rather than null, so the matcher build and the XML save always have an
		/// array to walk.
		/// </summary>
		private string[] _patterns = new string[0];

		#region Patterns

		/// <summary>
		/// A group of patterns used to match.
		/// </summary>
		public virtual string[] Patterns
		{
			get { return _patterns; }
			set 
			{
				// A null assignment becomes an empty array, so IsMatch then rejects every probe.
				if (value == null)
					_patterns = new string[0];
				else
					_patterns = value;

                // Rebuilding here keeps the matchers in step with the patterns. Changing elements
                // of the array returned by the getter does not rebuild them, so assign a new array
                // instead.
                CreateMatchers();
			}
		}

        /// <summary>
        /// Built only by CreateMatchers, one matcher per pattern in the same order. IsMatch reads
        /// only this array, never the raw patterns.
        /// </summary>
        private TextMatcher[] _matchers = new TextMatcher[0];

        private void CreateMatchers()
        {
            // The whole array is replaced using the current pattern type and case flag, so all
            // matchers share one type and one case setting.
            _matchers = new TextMatcher[_patterns.Length];
            for (int i = 0; i < _patterns.Length; ++i)
            {
                switch (_patternType)
                {
                    case PatternType.ExactMatch:
                        _matchers[i] = new ComparingTextMatcher(_ignoreCase, _patterns[i]);
                        break;

                    case PatternType.Contains:
                        _matchers[i] = new ContainsMatcher(_ignoreCase, _patterns[i]);
                        break;

                    case PatternType.Regex:
                        _matchers[i] = new RegexMatcher(_ignoreCase, _patterns[i]);
                        break;

                    // Any pattern type other than the three named cases falls through to wildcard
                    // matching.
                    default:
                        _matchers[i] = new WildcardMatcher(_ignoreCase, _patterns[i]);
                        break;
                }
            }
        }

		#endregion // Patterns

		#region Pattern Type

		/// <summary>
		/// Contains is the default, so a filter given only patterns searches for them as
		/// substrings.
		/// </summary>
		private PatternType _patternType = PatternType.Contains;

		/// <summary>
		/// The type of matching to use when a pattern is examined.
		/// </summary>
		public virtual PatternType PatternType
		{
			get { return _patternType; }
			set { _patternType = value;
                // Changing the type rebuilds every matcher. In regex mode, an invalid pattern
                // makes this setter throw.
                CreateMatchers();
            }
		}

		#endregion // pattern type

        #region Ignore Case

        /// <summary>
        /// Defaults to true, so matching ignores case until this is cleared.
        /// </summary>
        private bool _ignoreCase = true;

        /// <summary>
        /// Ignore case in patterns (when appropriate.)
        /// </summary>
        public virtual bool IgnoreCase
        {
            get { return _ignoreCase; }
            set { _ignoreCase = value;
                CreateMatchers();
            }
        }

        #endregion // Ignore Case

        /// <summary>
        /// Returns true if any pattern matches probe.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public virtual bool IsMatch(string str)
        {
            // Returns at the first matcher that accepts the probe, and with no patterns the loop
            // never runs and the result is false. For example, patterns "db" and "net" in Contains
            // mode with case ignored match "Network" through the second pattern.
            foreach (TextMatcher matcher in _matchers)
            {
                if (matcher.Matches(str))
                    return true;
            }

            return false;
        }

        
		/// <summary>
		/// Save state to the specified node.
		/// </summary>
        /// <param name="filterNode"></param>
        public override void SaveSettings(XmlNode filterNode)
        {
            base.SaveSettings(filterNode);

            // Type, case flag and the joined pattern list go to three attributes named from the
            // string pool, and LoadSettings reads the same three names.
            XmlSettings.SetAttribute(filterNode, StringPool.ReadPooledString(8272),
                _patternType);
            XmlSettings.SetAttribute(filterNode, StringPool.ReadPooledString(8295),
                _ignoreCase);
            XmlSettings.SetAttribute(filterNode, StringPool.ReadPooledString(8316),
                XmlSettings.ToString(_patterns));
        }

        /// <summary>
        /// Load state from the specified node.
        /// </summary>
        /// <param name="filterNode"></param>
        public override void LoadSettings(XmlNode filterNode)
        {
            base.LoadSettings(filterNode);

            // The pattern text is read first but applied last. Type and case are set on the fields
            // without rebuilding, then the Patterns setter builds the matchers once with the
            // loaded settings. Missing attributes keep the current type and case, and the patterns
            // default to an empty string.
            string patterns = XmlSettings.ReadValue(filterNode, StringPool.ReadPooledString(8316), String.Empty);
            _patternType = XmlSettings.ReadValue<PatternType>(filterNode, StringPool.ReadPooledString(8272),
                _patternType);
            _ignoreCase = XmlSettings.ReadValue(filterNode, StringPool.ReadPooledString(8295),
                _ignoreCase);
            Patterns = XmlSettings.FromString(patterns);
        }

        internal override void CopyFrom(LogFilter filter)
        {
            base.CopyFrom(filter);
            // Type and case are copied into the fields before Patterns is assigned, so the setter
            // builds matchers with the copied settings.
            StringFilter other = filter as StringFilter;

            _patternType = other._patternType;
            _ignoreCase = other._ignoreCase;
            // The patterns go into a new array, so later changes to the source's array do not
            // reach this filter.
            string[] pats = new string[other._patterns.Length];
            for (int i = 0; i < other._patterns.Length; ++i)
                pats[i] = other._patterns[i];

            Patterns = pats;
        }

	}


    /// <summary>
	/// Match string pattern against session name
	/// </summary>
    public sealed class SessionFilter : StringFilter
    {
        public override bool IsMatch(LogEntry le)
        {
            // Tests the entry's session name through the string IsMatch. The application, host and
            // title filters below do the same with their own field.
            return IsMatch(le.sessionName);
        }
    }

    /// <summary>
    /// Match pattern against AppName
    /// </summary>
    public sealed class AppNameFilter : StringFilter
    {
        public override bool IsMatch(LogEntry le)
        {
            return IsMatch(le.appName);
        }
    }

    /// <summary>
    /// Match pattern against HostName
    /// </summary>
    public sealed class HostNameFilter : StringFilter
    {
        public override bool IsMatch(LogEntry le)
        {
            return IsMatch(le.hostName);
        }
    }

    /// <summary>
    /// Match pattern against Title
    /// </summary>
    public sealed class TitleFilter : StringFilter
    {
        public override bool IsMatch(LogEntry le)
        {
            return IsMatch(le.title);
        }
    }

    /// <summary>
    /// Filter reject unless LogEntry thread ID is one of.
    /// </summary>
    public sealed class ThreadIDFilter : LogFilter
    {
        /// <summary>
        /// Empty by default, so a new filter rejects every entry until IDs are given.
        /// </summary>
        private int[] _threadIds = new int[0];

        /// <summary>
        /// Constructor
        /// </summary>
        public ThreadIDFilter()
        {
        }

        /// <summary>
        /// Thread IDs
        /// </summary>
        public int[] ThreadIDs
        {
            get { return _threadIds; }
            set
            {
                // Null becomes empty, and any other array is kept as given rather than copied.
                if (value == null)
                    _threadIds = new int[0];
                else
                    _threadIds = value;
            }
        }

        public override bool IsMatch(LogEntry le)
        {
            // A linear scan: the entry passes when its thread ID equals any listed ID. For
            // example, the list {4, 12} passes thread 12 and rejects thread 7.
            foreach (int threadId in _threadIds)
            {
                if (le.threadId == threadId)
                    return true;
            }

            return false;
        }

        public override string ToString()
        {
            return StringPool.ReadPooledString(8333);
        }

        public override void SaveSettings(XmlNode filterNode)
        {
            base.SaveSettings(filterNode);

            // All IDs are joined into one attribute value by XmlSettings.ToString.
            XmlSettings.SetAttribute(filterNode, StringPool.ReadPooledString(8370),
                XmlSettings.ToString(_threadIds));
        }

        public override void LoadSettings(XmlNode filterNode)
        {
            base.LoadSettings(filterNode);
            string ids = XmlSettings.ReadValue(filterNode, StringPool.ReadPooledString(8370), String.Empty);
            string[] parts = XmlSettings.FromString(ids);
            System.Collections.Generic.List<int> intIds = new System.Collections.Generic.List<int>();
            // Each part is parsed on its own, and a part that fails to parse as an Int32 is
            // skipped, so one unreadable entry does not stop the rest from loading.
            foreach (string s in parts)
            {
                try
                {
                    int val = Int32.Parse(s);
                    intIds.Add(val);
                }
                catch
                {
                }
            }

            ThreadIDs = intIds.ToArray();
        }

        internal override void CopyFrom(LogFilter filter)
        {
            base.CopyFrom(filter);
            ThreadIDFilter other = filter as ThreadIDFilter;

            // A fresh array is allocated so the two filters never share ID storage.
            _threadIds = new int[other._threadIds.Length];
            for (int i = 0; i < other._threadIds.Length; ++i)
            {
                _threadIds[i] = other._threadIds[i];
            }
        }
    }

    /// <summary>
    /// Filter reject unless LogEntry process ID is one of.
    /// </summary>
    public sealed class ProcessIDFilter : LogFilter
    {
        private int[] _processIds = new int[0];

        /// <summary>
        /// Constructor
        /// </summary>
        public ProcessIDFilter()
        {
        }

        /// <summary>
        /// Process IDs
        /// </summary>
        public int[] ProcessIDs
        {
            get { return _processIds; }
            set 
            {
                if (value == null)
                    _processIds = new int[0];
                else
                    _processIds = value;
            }
        }

        public override bool IsMatch(LogEntry le)
        {
            // Same rule as the thread filter, applied to the process ID, so an empty list rejects
            // every entry.
            foreach (int processId in _processIds)
            {
                if (le.processId == processId)
                    return true;
            }

            return false;
        }

        public override string ToString()
        {
            return StringPool.ReadPooledString(8389);
        }

        public override void SaveSettings(XmlNode filterNode)
        {
            base.SaveSettings(filterNode);

            XmlSettings.SetAttribute(filterNode, StringPool.ReadPooledString(8428),
                XmlSettings.ToString(_processIds));
        }

        public override void LoadSettings(XmlNode filterNode)
        {
            base.LoadSettings(filterNode);
            string ids = XmlSettings.ReadValue(filterNode, StringPool.ReadPooledString(8428), String.Empty);
            string[] parts = XmlSettings.FromString(ids);
            // Loading mirrors the thread filter: unparsable parts are dropped and the rest become
            // the new list.
            System.Collections.Generic.List<int> intIds = new System.Collections.Generic.List<int>();
            foreach (string s in parts)
            {
                try
                {
                    int val = Int32.Parse(s);
                    intIds.Add(val);
                }
                catch
                {
                }
            }

            ProcessIDs = intIds.ToArray();
        }

        internal override void CopyFrom(LogFilter filter)
        {
            base.CopyFrom(filter);
            ProcessIDFilter other = filter as ProcessIDFilter;

            _processIds = new int[other._processIds.Length];
            for (int i = 0; i < other._processIds.Length; ++i)
            {
                _processIds[i] = other._processIds[i];
            }
        }
    }
}
