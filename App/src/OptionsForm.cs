using System.Collections.Generic;
using System.ComponentModel;

namespace App
{
    /// <summary>
    /// View properties: edits the given settings in place, so callers pass a copy and keep it
    /// only on OK.
    /// </summary>
    internal class OptionsForm : PropertyDialog
    {
        internal OptionsForm(LogConfig config)
            : base(config.Name)
        {
            Selected = new ViewProperties(config);
            AddOkCancel();
        }

        internal class ViewProperties
        {
            LogConfig config;

            internal ViewProperties(LogConfig config)
            {
                this.config = config;
            }

            public string Name { get { return config.Name; } set { config.Name = value; } }

            public Options Columns { get { return config.VisibleColumns; } set { config.VisibleColumns = value; } }

            [TypeConverter(typeof(FilterSetConverter))]
            public LogFilter Filter { get { return config.Filter; } }

            [TypeConverter(typeof(RuleListConverter))]
            public List<LogRule> Rules { get { return config.Rules; } }
        }
    }
}
