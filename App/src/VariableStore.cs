using System;
using System.Collections;
using System.Text;

namespace App {
	/// <summary>
	/// Expands %name,width:format% spans with the values set under each name: a string, or a
	/// TextTransform that is given the format. Text outside a matched pair of % signs, and spans
	/// whose name is unknown, are copied through.
	/// </summary>
	internal class VariableStore {
		Hashtable values = new Hashtable();

		internal void SetVariable(string name, object value) {
			values[name] = value;
		}

		internal void Register(string name, TextTransform transform) {
			SetVariable(name, transform);
		}

		internal string Replace(string template) {
			return ExpandVariables(template);
		}

		internal string ExpandVariables(string pattern) {
			if (string.IsNullOrEmpty(pattern))
				return pattern;
			StringBuilder sb = new StringBuilder(pattern.Length * 2);
			try {
				for (int s = 0; s < pattern.Length; ) {
					int start = pattern.IndexOf('%', s);
					int end = start == -1 ? -1 : pattern.IndexOf('%', start + 1);
					// No span left, or a lone '%': the rest is copied as it is.
					if (end == -1) {
						sb.Append(pattern.Substring(s));
						break;
					}
					sb.Append(pattern, s, start - s);
					string value;
					int width = 0;
					if (Evaluate(pattern.Substring(start + 1, end - start - 1), out value, ref width)) {
						AppendPadded(sb, value, width);
						s = end + 1;
					} else {
						// Scanning goes on at the closing '%', which may open the next span.
						sb.Append(pattern, start, end - start);
						s = end;
					}
				}
			} catch {
				return pattern;
			}
			return sb.ToString();
		}

		/// <summary>
		/// A positive width pads on the left, a negative one on the right; longer values are cut.
		/// </summary>
		static void AppendPadded(StringBuilder sb, string value, int width) {
			if (width == 0) {
				sb.Append(value);
				return;
			}
			bool padLeft = width > 0;
			width = Math.Abs(width);
			if (value == null)
				value = string.Empty;
			if (value.Length >= width) {
				sb.Append(value, 0, width);
				return;
			}
			if (padLeft)
				sb.Append(' ', width - value.Length);
			sb.Append(value);
			if (!padLeft)
				sb.Append(' ', width - value.Length);
		}

		bool Evaluate(string expr, out string value, ref int width) {
			string format, widthText;
			Split(expr, ':', out expr, out format);
			Split(expr, ',', out expr, out widthText);
			if (widthText.Length > 0 && !int.TryParse(widthText, out width))
				width = 0;
			object stored = values[expr];
			value = null;
			if (stored == null)
				return false;
			TextTransform transform = stored as TextTransform;
			try {
				value = transform != null ? transform(format) : stored as string;
			} catch {
				// A transform that throws counts as an unknown name.
				return false;
			}
			return true;
		}

		static void Split(string expr, char separator, out string left, out string right) {
			int i = expr.IndexOf(separator);
			left = i >= 0 ? expr.Substring(0, i) : expr;
			right = i >= 0 ? expr.Substring(i + 1) : string.Empty;
		}
	}

	/// <summary>
	/// The formatter's name for the same store: tokens are registered and a template replaced.
	/// </summary>
	internal sealed class TokenRegistry : VariableStore {
	}
}
