/*
 * Three matchers test a probe string against one stored piece of text. The first does a substring
 * search, the second uses a compiled regular expression, and the third turns a wildcard pattern
 * into a regex before compiling it. Each keeps its case flag and text in inherited fields, and
 * each reports no match for a null probe.
 */
using System;
using System.Text.RegularExpressions;

namespace Logging
{
    /// <summary>
    /// Matches when the text occurs anywhere in the probe.
    /// </summary>
    internal sealed class ContainsMatcher : TextMatcher
    {
        internal ContainsMatcher(bool ignoreCase, string text)
        {
            this.ignoreCase = ignoreCase;
            this.text = text;
        }

        internal override bool Matches(string str)
        {
            if (str == null)
                return false;

            // With ignoreCase the search is ordinal. Otherwise String.IndexOf(string) uses a
            // culture-sensitive comparison.
            if (ignoreCase)
                return str.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;

            return str.IndexOf(text) >= 0;
        }
    }

    /// <summary>
    /// Matches the probe against a compiled regular expression.
    /// </summary>
    internal class RegexMatcher : TextMatcher
    {
        internal Regex CompiledRegex;

        internal RegexMatcher(bool ignoreCase, string pattern)
        {
            this.ignoreCase = ignoreCase;
            text = pattern;
            // The regex is built once here, so an invalid pattern throws at construction rather
            // than on each match.
            CompiledRegex = new Regex(pattern,
                RegexOptions.Compiled | (ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None));
        }

        internal override bool Matches(string str)
        {
            if (str == null)
                return false;

            return CompiledRegex.IsMatch(str);
        }
    }

    /// <summary>
    /// Matches the probe against a wildcard pattern.
    /// </summary>
    internal sealed class WildcardMatcher : RegexMatcher
    {
        /// <summary>
        /// The base stores and compiles the converted regex, not the wildcard text.
        /// </summary>
        internal WildcardMatcher(bool ignoreCase, string pattern)
            : base(ignoreCase, XmlSettings.WildcardToRegex(pattern))
        {
        }
    }
}
