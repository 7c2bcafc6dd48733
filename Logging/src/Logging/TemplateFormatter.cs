/*
 * Expands %name% placeholders in a pattern using values registered through SetVariable. Expand
 * finds each pair of '%' and passes the text between them to ParseExpression. ParseExpression
 * strips an optional ":format" and ",width" suffix, then looks up the name: a stored
 * PlaceholderResolver is called with the format text, and a stored string is used as it is.
 * AppendVariable pads or truncates the result. If any exception occurs, the pattern is returned
 * unchanged.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections;

using LogicNP.CryptoLogger;

namespace Logging
{
	internal sealed class Messages
	{
		internal const string TargetInUseMessage = "Cannot change settings once the target has been used. Remove target from logger, change settings as desired and then re-insert the target using Logger.Targets.Add method.";
		internal const string MainSessionRemoveMessage = "Cannot remove the main session.";
		internal const string VariableNameRequiredMessage = "The variable name cannot be null or empty string.";
		internal const string PipeNameRequiredMessage = "Pipe name cannot be null or empty.";

		public Messages()
		{
		}
	}

	internal sealed class TemplateFormatter
	{
		/// <summary>
		/// Keys are placeholder names; values are strings or PlaceholderResolver delegates.
		/// </summary>
		private Hashtable m_Variable2Value = new Hashtable();

		// CONSTRUCTORS
		public TemplateFormatter()
		{
		}
		#region Private methods

		internal string Expand(string pattern)
		{
			if( string.IsNullOrEmpty(pattern))
				return pattern;

			StringBuilder sb = new StringBuilder(pattern.Length * 2);
			try
			{
				for(int s = 0; s < pattern.Length; )
				{
					int exprIdx0 = pattern.IndexOf('%', s);
					if(-1 == exprIdx0)
					{
						sb.Append(pattern.Substring(s));
						/// No more variable in the string.
						break;
					}
					int exprIdx1 = pattern.IndexOf('%', exprIdx0+1);
					if(-1 == exprIdx1)
					{
						/// Alone '%' char. No end '%' char.
						sb.Append(pattern.Substring(s));
						break;
					}
					if(exprIdx0 > s)
						sb.Append(pattern.Substring(s, exprIdx0-s));
					string expr = pattern.Substring(exprIdx0+1, exprIdx1-exprIdx0-1);
					string variable;
					int width = 0;
					if(ParseExpression(expr, out variable, ref width))
					{
						AppendVariable(sb, variable, width);
						s = exprIdx1+1;
					}
					else
					{
						// For an unknown name, the text from the opening '%' up to but excluding
						// the closing '%' is copied, and scanning resumes at that closing '%' so
						// it can open the next placeholder; "%100%name%" yields "%100" followed by
						// name's value.
						sb.Append(pattern.Substring(exprIdx0, exprIdx1-exprIdx0));
						s = exprIdx1;	/// Go on.
						continue;
					}
				}
			}
			catch
			{
				/// Any exception occurred and we return the original string.
				return pattern;
			}
			return sb.ToString();
		}

		private void AppendVariable(StringBuilder sb, string variable, int width)
		{
			// With width 0 the value goes in unpadded, and a null value adds nothing.
			if(0 == width)
			{
				sb.Append(variable);
				return;
			}

			// A positive width right-aligns and a negative one left-aligns: "abc" at 5 gives "
			// abc", at -5 gives "abc  ", and a longer value is cut to its first width characters.
			bool leftToRight = width >= 0;
			if(!leftToRight)
				width = -width;
			if(null == variable)
			{
				sb.Append(new string(' ', width));
				return;
			}

			int padding = width-variable.Length;
			if(padding < 0)
			{
				sb.Append(variable, 0, width);
				return;
			}
			if(leftToRight)
				sb.Append(new string(' ', padding));
			sb.Append(variable);
			if(!leftToRight)
				sb.Append(new string(' ', padding));
		}

		internal void SetVariable(string variable, object valueObj)
		{
			m_Variable2Value[variable] = valueObj;
		}

		private bool ParseExpression(string expr, out string value, ref int width)
		{
			try
			{
				/// Filter out the possible format pattern.
				string format;
				// The ':' split comes first, so "user,-8:x" yields format "x", and "user,-8" then
				// splits into name "user" and width -8.
				SplitExpr(expr, ':', out expr, out format);

				/// Get expr width.
				string widthText;
				SplitExpr(expr, ',', out expr, out widthText);
				if(widthText.Length > 0 && !int.TryParse(widthText, out width))
					width = 0;

				object valueObj = m_Variable2Value[expr];
				if(null == valueObj)
				{
					value = null;
					return false;
				}
				PlaceholderResolver resolver = valueObj as PlaceholderResolver;
				if(resolver != null)
				{
					value = resolver(format);
					return true;
				}
				else
				{
					// Values that are neither strings nor resolvers become null, which renders as
					// width spaces or as nothing.
					value = valueObj as string;
					return true;
				}
			}
			catch
			{
			}
			value = null;
			return false;
		}

		private static void SplitExpr(string expr, char splitter, out string lhs, out string rhs)
		{
			int splitterIndex = expr.IndexOf(splitter);
			if(splitterIndex >= 0)
			{
				lhs = expr.Substring(0, splitterIndex);
				rhs = expr.Substring(splitterIndex+1);
			}
			else
			{
				lhs = expr;
				rhs = string.Empty;
			}
		}
		#endregion
	}
}
