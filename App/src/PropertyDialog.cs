using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    /// <summary>
    /// A dialog that edits one object in a property grid, with a row of buttons below it.
    /// </summary>
    internal class PropertyDialog : Form
    {
        PropertyGrid grid = new PropertyGrid();
        FlowLayoutPanel buttons = new FlowLayoutPanel();

        internal PropertyDialog(string caption)
        {
            Text = caption;
            ClientSize = new Size(420, 460);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            grid.Dock = DockStyle.Fill;
            grid.ToolbarVisible = false;
            grid.HelpVisible = false;
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.AutoSize = true;
            Controls.Add(grid);
            Controls.Add(buttons);
        }

        internal object Selected
        {
            set { grid.SelectedObject = value; }
        }

        /// <summary>
        /// Buttons are placed from the right in the order they are added; each closes the dialog
        /// with its result.
        /// </summary>
        internal Button AddButton(string text, DialogResult result)
        {
            Button button = new Button();
            button.Text = text;
            button.AutoSize = true;
            button.DialogResult = result;
            buttons.Controls.Add(button);
            return button;
        }

        internal void AddOkCancel()
        {
            CancelButton = AddButton("Cancel", DialogResult.Cancel);
            AcceptButton = AddButton("OK", DialogResult.OK);
        }
    }

    /// <summary>
    /// A grid row whose value is read and written through the given delegates; without a setter
    /// the row is read-only.
    /// </summary>
    internal class ValueDescriptor : PropertyDescriptor
    {
        Type type;
        Func<object, object> get;
        Action<object, object> set;

        internal ValueDescriptor(string name, Type type, Func<object, object> get, Action<object, object> set, params Attribute[] attributes)
            : base(name, attributes)
        {
            this.type = type;
            this.get = get;
            this.set = set;
        }

        public override Type ComponentType { get { return typeof(object); } }
        public override Type PropertyType { get { return type; } }
        public override bool IsReadOnly { get { return set == null; } }
        public override object GetValue(object component) { return get(component); }
        public override void SetValue(object component, object value) { set(component, value); }
        public override bool CanResetValue(object component) { return false; }
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) { return false; }
    }

    /// <summary>
    /// Shows a filter set as one row per filter type, each expanding to that filter. Showing a
    /// type adds its filter to the set; it stays inactive until Enabled is set.
    /// </summary>
    internal class FilterSetConverter : ExpandableObjectConverter
    {
        static Type[] types = { typeof(WindowTitleFilter), typeof(SessionFilter), typeof(AppNameFilter), typeof(HostNameFilter), typeof(LevelFilter), typeof(TypeFilter), typeof(ThreadFilter), typeof(ProcessFilter), typeof(TimeRangeFilter), typeof(LogEntryTypeFilter), typeof(IdFilter) };

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptor[] rows = new PropertyDescriptor[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                Type type = types[i];
                rows[i] = new ValueDescriptor(type.Name, type, c => ((LogFilter) c).AddFilter(type), null, new TypeConverterAttribute(typeof(FilterConverter)));
            }
            return new PropertyDescriptorCollection(rows);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// A filter's own properties, plus Enabled: the flag that makes the filter take part.
    /// </summary>
    internal class FilterConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection rows = new PropertyDescriptorCollection(null);
            rows.Add(new ValueDescriptor("Enabled", typeof(bool), c => ((LogFilter2) c).Enabled, (c, v) => ((LogFilter2) c).Enabled = (bool) v));
            foreach (PropertyDescriptor row in TypeDescriptor.GetProperties(value, attributes))
                rows.Add(row);
            return rows;
        }
    }

    /// <summary>
    /// One row per colouring rule, each expanding to its name, state, colour and filter.
    /// </summary>
    internal class RuleListConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            List<LogRule> rules = (List<LogRule>) value;
            PropertyDescriptor[] rows = new PropertyDescriptor[rules.Count];
            for (int i = 0; i < rows.Length; i++)
            {
                LogRule rule = rules[i];
                rows[i] = new ValueDescriptor((i + 1).ToString(), typeof(LogRule), c => rule, null, new TypeConverterAttribute(typeof(RuleConverter)));
            }
            return new PropertyDescriptorCollection(rows);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            return string.Empty;
        }
    }

    internal class RuleConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return new PropertyDescriptorCollection(new PropertyDescriptor[] {
                new ValueDescriptor("Name", typeof(string), c => ((LogRule) c).Name, (c, v) => ((LogRule) c).Name = (string) v),
                new ValueDescriptor("Enabled", typeof(bool), c => ((LogRule) c).Enabled, (c, v) => ((LogRule) c).Enabled = (bool) v),
                new ValueDescriptor("Color", typeof(Color), c => ((LogRule) c).Color, (c, v) => ((LogRule) c).Color = (Color) v),
                new ValueDescriptor("Filter", typeof(LogFilter), c => ((LogRule) c).Filter, null, new TypeConverterAttribute(typeof(FilterSetConverter))) });
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            return ((LogRule) value).Name;
        }
    }
}
