/*
 * Turns a log entry into text by expanding a template through a TemplateFormatter whose named
 * placeholders are each bound to a callback reading one field of the current entry. The
 * constructor binds all callbacks once, and FormatEntry stores the entry in a field those
 * callbacks read, so overlapping calls on one renderer share that field.
 */
using System;
using System.CodeDom.Compiler;

namespace Logging
{
	internal sealed class LogEntryRenderer
	{
		public LogEntryRenderer()
		{
			RegisterPlaceholders();
		}
		
		private void RegisterPlaceholders()
		{
			// Each resolver gets an argument string from the formatter; only ResolveTimeStamp and
			// ResolveData use it.
			this.formatter.SetVariable(StringPool.ReadPooledString(1), new PlaceholderResolver(ResolveAppName));
			this.formatter.SetVariable(StringPool.ReadPooledString(16), new PlaceholderResolver(ResolveHostName));
			this.formatter.SetVariable(StringPool.ReadPooledString(33), new PlaceholderResolver(ResolveTimeStamp));
			this.formatter.SetVariable(StringPool.ReadPooledString(52), new PlaceholderResolver(ResolveTitle));
			this.formatter.SetVariable(StringPool.ReadPooledString(63), new PlaceholderResolver(ResolveLevel));
			this.formatter.SetVariable(StringPool.ReadPooledString(74), new PlaceholderResolver(ResolveLevelUpper));
			this.formatter.SetVariable(StringPool.ReadPooledString(85), new PlaceholderResolver(ResolveSessionName));
			this.formatter.SetVariable(StringPool.ReadPooledString(100), new PlaceholderResolver(ResolveThreadId));
			this.formatter.SetVariable(StringPool.ReadPooledString(113), new PlaceholderResolver(ResolveProcessId));
			this.formatter.SetVariable(StringPool.ReadPooledString(128), new PlaceholderResolver(ResolveEntryType));
			this.formatter.SetVariable(StringPool.ReadPooledString(137), new PlaceholderResolver(ResolveData));
		}

		private string ResolveData(string format)
		{
			// Passes both the pattern and the whole entry, so the data object's formatting can
			// draw on other entry fields.
			return this.currentEntry.data.FormatWithPattern(this.currentEntry, format);
		}
		
		private string ResolveAppName(string argument)
		{
			return this.currentEntry.appName;
		}
		
		private string ResolveHostName(string argument)
		{
			return this.currentEntry.hostName;
		}
		
		private string ResolveTimeStamp(string format)
		{
			// A null or empty argument falls back to the default ToString; otherwise the argument
			// is the format string, such as "HH:mm".
			if (string.IsNullOrEmpty(format))
			{
				return this.currentEntry.timeStamp.ToString();
			}
			
			return this.currentEntry.timeStamp.ToString(format);
		}

		private string ResolveTitle(string argument)
		{
			return this.currentEntry.title;
		}
		
		private string ResolveLevel(string argument)
		{
			return this.currentEntry.level.ToString();
		}
	
		private string ResolveLevelUpper(string argument)
		{
			// ToUpper uses the current culture, so this text can differ between cultures.
			return this.currentEntry.level.ToString().ToUpper();
		}
		
		private string ResolveSessionName(string argument)
		{
			return this.currentEntry.sessionName;
		}
		
		private string ResolveThreadId(string argument)
		{
			return this.currentEntry.threadId.ToString();
		}
		
		private string ResolveProcessId(string argument)
		{
			return this.currentEntry.processId.ToString();
		}
		
		private string ResolveEntryType(string argument)
		{
			return this.currentEntry.entryType.ToString();
		}

		internal string FormatEntry(LogicNP.CryptoLogger.LogEntry entry)
		{
			try
			{
				// Assigned before Expand because the resolvers read currentEntry while expanding.
				this.currentEntry = entry;
				return this.formatter.Expand(this.template);
			}
			catch
			{
			}
			// Any exception from expansion or a resolver ends here as an empty string.
			return string.Empty;
		}
		
		/// <summary>
		/// Expanded on each FormatEntry call; nothing in this class assigns it.
		/// </summary>
		internal string template;
		
		private LogicNP.CryptoLogger.LogEntry currentEntry;
		
		internal TemplateFormatter formatter = new TemplateFormatter();
	}
}
