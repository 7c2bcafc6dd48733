/*
 * Decides whether a log entry passes, using filters that derive from LogFilter2. Each filter's
 * IsMatch tests an entry's type, level or timestamp, or combines two inner filters with AND or OR.
 * Every filter calls the base SaveToXml first and then adds its own settings to the XML node.
 * LoadFromXml reads those settings back, and CopyFrom takes them from another instance of the same
 * class. The combining filters write each inner filter under its own child element and rebuild
 * them on load through LogManager.FilterFactory. Separate internal classes match a string by
 * equality, containment, regular expression or wildcard, and share ignoreCase and pattern through
 * TextFilterBase.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;

using System.Xml;

using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

using LogicNP.CryptoLogger;


namespace App {
        /// <summary>
        /// Matches log entries whose type is one of a set of types.
        /// </summary>
        public class TypeFilter : LogFilter2 {
        /// <summary>
        /// Only the keys form the set of matched types; this class always stores null as the value.
        /// </summary>
        private Dictionary<LogEntryType, Object> types = new Dictionary<LogEntryType, Object>();
    
        /// <summary>
        /// Create a new TypeFilter instance.
        /// </summary>
        public TypeFilter() {
            // Fills the set with the enum values 0 through 32, so a new filter matches entries of
            // any of those type values until the set is edited or loaded.
            for( int i = 0; i < 33; i++ ) {
            types[ (LogEntryType) i ] = null;
            }
        }
    
        public override bool IsMatch(LogEntry data) {
            // Membership alone decides, so an empty set matches no entry.
            return( types.ContainsKey( data.entryType ) );
        }
    
        public override void SaveToXml(System.Xml.XmlNode node) {
            base.SaveToXml( node );
            // Writes all keys as one joined attribute, which LoadFromXml splits back under the
            // same string-table key.
            LogHelper.AppendAttribute( node, StringTable.ReadString(29699), LogHelper.JoinItems( types.Keys ) );
        }
    
        public override void LoadFromXml(System.Xml.XmlNode node) {
                base.LoadFromXml( node );

            String typeString = LogHelper.ReadAttribute( node, StringTable.ReadString(29699), String.Empty );
            string[] typesStringArray = LogHelper.SplitTrimmed( typeString );
            // The set is cleared before parsing, so loading replaces the constructor's defaults
            // rather than adding to them.
            types.Clear();
            foreach( string typeString1 in typesStringArray ) {
                try {
                // Enum.Parse is case-sensitive here and also accepts numeric text; an item that
                // fails to parse is dropped by the empty catch, and the remaining items still
                // load.
                LogEntryType t = (LogEntryType) Enum.Parse( typeof ( LogEntryType ), typeString1 );
                types[ t ] = null;
                } catch { }
            }
        }
    
            /// <summary>
            /// Show is a design mode type editor with a UI for this filter.
            /// </summary>
                [Editor( typeof( LogTypeDictionaryEditor ),typeof( UITypeEditor ) ), Category( "Matched Types" )]
        [TypeConverter( typeof( LogTypeDictionaryConverter ) )]
            public Dictionary<LogEntryType, Object> Types {
                get { return types; }
                // The setter keeps the given dictionary itself, so later changes made through the
                // caller's reference show up in this filter.
                set { types = value; }
            }
    
        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString() {
            return StringTable.ReadString(29710);
        }

        internal override void CopyFrom(LogFilter2 f) {
            base.CopyFrom(f);
            TypeFilter ft = f as TypeFilter;
            // Copies the keys into this filter's own dictionary instead of taking f's, so the two
            // filters stay independent; f must be a TypeFilter, because the failed cast would
            // leave ft null.
            types.Clear();
            foreach( LogEntryType type in ft.types.Keys ) {
            types[ type ] = null;
            }
        }
        }

        /// <summary>
        /// Matches log entries whose level lies within a range.
        /// </summary>
        public class LevelFilter : LogFilter2 {
        private LogEntryLevel from;
        private LogEntryLevel to;

        /// <summary>
        /// Create a new LevelFilter instance.
        /// </summary>
        public LevelFilter() {
            // The default range runs from Debug to Fatal, with both ends included.
            from = LogEntryLevel.Debug;
            to = LogEntryLevel.Fatal;
        }
    
        /// <summary>
        /// Highest level that is matched.
        /// </summary>
        [Category( "Matched Levels" )]
            public LogEntryLevel To {
            get { return to; }
            set { to = value; }
        }
    
        /// <summary>
        /// Lowest level that is matched.
        /// </summary>
        [Category( "Matched Levels" )]
            public LogEntryLevel From {
            get { return from; }
            set { from = value; }
        }
    
        public override bool IsMatch(LogEntry data) {
            LogEntryLevel le = data.level;
            // Both bounds are inclusive and are compared by the enum's underlying values; if From
            // is set above To, no level passes both tests and nothing matches.
            if( le < from ) {
            return( false );
            }
            return( data.level <= to );
        }
    
        public override void SaveToXml(System.Xml.XmlNode node) {
            base.SaveToXml( node );
            // The same two string-table keys name the lower and upper bound here and in
            // TimeRangeFilter.
            LogHelper.AppendAttribute( node, StringTable.ReadString(29737), from );
            LogHelper.AppendAttribute( node, StringTable.ReadString(29746), to );
        }
    
        public override void LoadFromXml(System.Xml.XmlNode node) {
                base.LoadFromXml( node );

            // Each current value is passed as the fallback, so a missing attribute leaves that
            // bound unchanged.
            from = LogHelper.ReadAttribute(node, StringTable.ReadString(29737), from );
            to = LogHelper.ReadAttribute(node, StringTable.ReadString(29746), to );
        }
    
        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString() {
            return StringTable.ReadString(29751);
        }

        internal override void CopyFrom(LogFilter2 f) {
            base.CopyFrom(f);
            // f must be a LevelFilter; both bounds are plain enum values and are copied as such.
            LevelFilter fl = f as LevelFilter;
            from = fl.from;
            to = fl.to;
        }
        }

        /// <summary>
        /// Matches log entries whose timestamp lies within a range.
        /// </summary>
        public class TimeRangeFilter : LogFilter2 {
        private DateTime from;
        private DateTime to;

        /// <summary>
        /// Create a new TimeRangeFilter instance.
        /// </summary>
        public TimeRangeFilter() {
            from = defaultFrom;
            to = defaultTo;
        }
    
        /// <summary>
        /// Shared defaults used by the constructor, and by LoadFromXml when an attribute is absent.
        /// </summary>
        static DateTime defaultFrom = new DateTime(2000, 1, 1);
        static DateTime defaultTo = new DateTime(2050, 1, 1);
    
            /// <summary>
            /// Latest timestamp that is matched.
            /// </summary>
            [Category( "Matched Timestamps" )]
            public DateTime To {
            get { return to; }
            set { to = value; }
            }
    
            /// <summary>
            /// Earliest timestamp that is matched.
            /// </summary>
            [Category( "Matched Timestamps" )]
            public DateTime From {
            get { return from; }
            set { from = value; }
            }
    
        public override bool IsMatch(LogEntry data) {
                // Both ends are inclusive; a From later than To matches nothing.
                return( data.timestamp >= from && data.timestamp <= to );
        }
    
        public override void SaveToXml(System.Xml.XmlNode node) {
                base.SaveToXml( node );
            // The values are stored as tick counts so they round-trip exactly; the DateTime Kind
            // is not written, so LoadFromXml builds values with Kind Unspecified.
            LogHelper.AppendAttribute( node, StringTable.ReadString(29737), from.Ticks.ToString() );
            LogHelper.AppendAttribute( node, StringTable.ReadString(29746), to.Ticks.ToString() );
        }
    
        public override void LoadFromXml(System.Xml.XmlNode node) {
                base.LoadFromXml( node );

            // A missing attribute falls back to the static default, not to the current value as it
            // does in LevelFilter.
            from = new DateTime( LogHelper.ReadAttribute( node, StringTable.ReadString(29737), defaultFrom.Ticks ) );
            to = new DateTime( LogHelper.ReadAttribute( node, StringTable.ReadString(29746), defaultTo.Ticks ) );
        }
    
        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString() {
            return StringTable.ReadString(29780);
        }

        internal override void CopyFrom(LogFilter2 f) {
            base.CopyFrom(f);
            TimeRangeFilter fl = f as TimeRangeFilter;
            from = fl.from;
            to = fl.to;
        }
        }

        /// <summary>
        /// Matches log entries that both inner filters match.
        /// </summary>
        public class AndFilter : LogFilter2 {
        LogFilter2 filter1;
        LogFilter2 filter2;
    
        /// <summary>
        /// Create a new AndFilter instance.
        /// </summary>
        public AndFilter() {
        }
    
        /// <summary>
        /// Second inner filter.
        /// </summary>
        public LogFilter2 Filter2 {
        get { return filter2; }
            set { filter2 = value; }
        }
    
        /// <summary>
        /// First inner filter.
        /// </summary>
        public LogFilter2 Filter1 {
            get { return filter1; }
            set { filter1 = value; }
        }
    
        public override bool IsMatch(LogEntry data) {
            // An unset inner filter makes the whole filter match nothing, whatever the other
            // filter would return.
            if (filter1 == null || filter2 == null) return( false );
            return( filter1.IsMatch( data ) && filter2.IsMatch( data ) );
        }
    
        public override void SaveToXml(System.Xml.XmlNode node) {
                base.SaveToXml( node );
            // Each inner filter is written under its own child element, filter1 first. LoadFromXml
            // relies on this order; an unset filter leaves its element empty and loads back unset.
            XmlNode tmpNode = LogHelper.AppendElement( node, StringTable.ReadString(29817) );
            if (filter1 != null) filter1.SaveToXml( tmpNode );
            tmpNode = LogHelper.AppendElement( node, StringTable.ReadString(29832) );
            if (filter2 != null) filter2.SaveToXml( tmpNode );
        }
    
        public override void LoadFromXml(System.Xml.XmlNode node) {
                base.LoadFromXml( node );

            // Reads the first and last child back as filter1 and filter2. With exactly the two
            // elements that SaveToXml writes, each filter is restored to its place, but a node
            // with only one child passes that child to both.
            XmlNode tmpNode = node.FirstChild;
            if (tmpNode != null) {
            // LogManager.FilterFactory receives the wrapper element that SaveToXml wrote the inner
            // filter into.
            filter1 = LogManager.FilterFactory( tmpNode );
            }
            tmpNode = node.LastChild;
            if (tmpNode != null) {
            filter2 = LogManager.FilterFactory( tmpNode );
            }
        }

        internal override void CopyFrom(LogFilter2 f) {
            base.CopyFrom(f);
            AndFilter fa = f as AndFilter;
            // Clones the inner filters, so the copy does not share them with f. f must be an
            // AndFilter; an unset inner filter stays unset.
            filter1 = fa.filter1 == null ? null : fa.filter1.Clone();
            filter2 = fa.filter2 == null ? null : fa.filter2.Clone();
        }
        }

        /// <summary>
        /// Matches log entries that either inner filter matches.
        /// </summary>
        public class OrFilter : LogFilter2 {
        LogFilter2 filter1;
        LogFilter2 filter2;
    
        /// <summary>
        /// Create a new OrFilter instance.
        /// </summary>
        public OrFilter() {
        }
    
        /// <summary>
        /// Second inner filter.
        /// </summary>
        public LogFilter2 Filter2 {
            get { return filter2; }
            set { filter2 = value; }
        }
    
        /// <summary>
        /// First inner filter.
        /// </summary>
        public LogFilter2 Filter1 {
            get { return filter1; }
            set { filter1 = value; }
        }
    
        public override bool IsMatch(LogEntry data) {
            // Unlike a plain logical OR, an unset inner filter makes this return false even when
            // the other filter would match.
            if (filter1 == null || filter2 == null) return( false );
            return( filter1.IsMatch( data ) || filter2.IsMatch( data ) );
        }
    
        public override void SaveToXml(System.Xml.XmlNode node) {
                base.SaveToXml( node );
            // Uses the same layout as AndFilter: filter1's element first, then filter2's, and
            // either one may be empty.
            XmlNode tmpNode = LogHelper.AppendElement( node, StringTable.ReadString(29817) );
            if (filter1 != null) filter1.SaveToXml( tmpNode );
            tmpNode = LogHelper.AppendElement( node, StringTable.ReadString(29832) );
            if (filter2 != null) filter2.SaveToXml( tmpNode );
        }
    
        public override void LoadFromXml(System.Xml.XmlNode node) {
                base.LoadFromXml( node );

            // Uses the same first/last child pairing as AndFilter.LoadFromXml, so it depends on
            // the order in which SaveToXml writes the elements.
            XmlNode tmpNode = node.FirstChild;
            if (tmpNode != null) {
            filter1 = LogManager.FilterFactory( tmpNode );
            }
            tmpNode = node.LastChild;
            if (tmpNode != null) {
            filter2 = LogManager.FilterFactory( tmpNode );
            }
        }

        internal override void CopyFrom(LogFilter2 f) {
            base.CopyFrom(f);
            OrFilter fa = f as OrFilter;
            // Clones the inner filters, so the copy does not share them with f. f must be an
            // OrFilter; an unset inner filter stays unset.
            filter1 = fa.filter1 == null ? null : fa.filter1.Clone();
            filter2 = fa.filter2 == null ? null : fa.filter2.Clone();
        }
        }

        /// <summary>
        /// Common state for the text matchers: subclasses set ignoreCase and pattern in their
        /// constructors and override MatchesText, while the base version matches nothing.
        /// </summary>
        internal class TextFilterBase {
        internal bool ignoreCase;
        internal string pattern;

        public TextFilterBase() {
        }

        virtual internal bool MatchesText(string s) {
        return( false );
        }
        };

        internal class TextEqualsFilter : TextFilterBase {
        internal TextEqualsFilter(bool ignore, string s) {
            ignoreCase = ignore;
            pattern = s;
        }

        internal override bool MatchesText(string s) {
        // Compares ordinally, using OrdinalIgnoreCase when ignoreCase is set; String.Compare
        // treats two nulls as equal, so a null pattern matches only a null string.
        return( String.Compare( pattern, s, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal ) == 0 );
        }
        };

        internal class TextContainsFilter : TextFilterBase {
        internal TextContainsFilter(bool ignore, string s) {
            ignoreCase = ignore;
            pattern = s;
        }

        internal override bool MatchesText(string s) {
        // A null string never matches, even an empty pattern; any non-null string contains an
        // empty pattern, because IndexOf returns 0 for it.
        if (s == null) return( false );
        // The ignore-case branch compares ordinally, while IndexOf(string) without a comparison
        // argument uses the current culture.
        return( ignoreCase ? s.IndexOf( pattern, StringComparison.OrdinalIgnoreCase ) >= 0 :
                (s.IndexOf( pattern ) >= 0) );
        }
        };

        internal class TextRegexFilter : TextFilterBase {
        internal Regex regex;

        internal TextRegexFilter(bool ignore, string s) {
            ignoreCase = ignore;
            pattern = s;
            // The regex is built once here, so an invalid pattern makes this constructor throw;
            // RegexOptions.Compiled makes construction slower in exchange for faster repeated
            // matching.
            regex = new Regex( s, RegexOptions.Compiled | (ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None) );
        }

        internal override bool MatchesText(string s) {
        if (s == null) return( false );
        // IsMatch succeeds on a match anywhere in s unless the pattern itself is anchored.
        return( regex.IsMatch( s ) );
        }
        }

        internal class TextWildcardFilter : TextRegexFilter {
        /// <summary>
        /// The wildcard text is converted before the base constructor runs, so pattern holds the
        /// converted regex and not the original wildcard text.
        /// </summary>
        internal TextWildcardFilter(bool ignore, string s) : base( ignore, LogHelper.WildcardToRegex( s ) ) {
        }
        }
}
