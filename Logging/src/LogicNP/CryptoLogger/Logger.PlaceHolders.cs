using System;
using Logging;

namespace LogicNP.CryptoLogger
{
    partial class Logger
    {
        private TemplateFormatter formatter = new TemplateFormatter();

        /// <summary>
        /// Add a place holder.
        /// </summary>
        /// <param name="name">The name of the holder which is used to replace. If the name starts and ends with '%', the '%' will be removed automatically.</param>
        /// <param name="value">The value to replace.</param>
		public void AddPlaceHolder(string name, string value)
		{
			try
			{
				if(string.IsNullOrEmpty(name))
					throw new ArgumentException("name");
				// Locks the formatter, not syncRoot, so placeholders can be expanded and added
				// without holding the logging lock.
				lock(this.formatter)
				{
					// One or more surrounding '%' characters are removed, so "%User%" registers as
					// "User".
					name = name.Trim(new char[] { '%' });
					formatter.SetVariable(name, value);
				}
			}
			catch(Exception ex)
			{
				OnError(ex);
			}
		}

		internal string ExpandPlaceHolders(string value)
		{
			try
			{
				lock(this.formatter)
				{
					return formatter.Expand(value);
				}
			}
			catch
			{
			}
			// If expansion fails, the input is returned unchanged.
			return value;
		}
	}
}
