/*
 * Matches whole strings: the base matcher never matches, and ComparingTextMatcher matches when
 * text equals the value, ignoring case if asked.
 */
namespace Logging
{
	internal class TextMatcher
	{
		internal bool ignoreCase;
		internal string text;

		public TextMatcher()
		{
		}

		internal virtual bool Matches(string value)
		{
			return false;
		}
	}

	internal sealed class ComparingTextMatcher: TextMatcher
	{
		internal ComparingTextMatcher(bool ignoreCase, string value)
		{
			this.ignoreCase = ignoreCase;
			this.text = value;
		}

		internal override bool Matches(string value)
		{
			return string.Compare(this.text, value, ignoreCase) == 0;
		}
	}
}
