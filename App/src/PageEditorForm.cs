using System.ComponentModel;
using System.Windows.Forms;

namespace App
{
    /// <summary>
    /// The Find dialog: edits a copy of the find filter. Both find buttons answer OK; Result says
    /// which way to search (None forward, First backward).
    /// </summary>
    internal class PageEditorForm : PropertyDialog
    {
        internal LogFilter ChosenFilter = new LogFilter();
        internal Choice Result = Choice.None;

        internal PageEditorForm(MainForm form)
            : base("Find")
        {
            ChosenFilter.CopyFrom(form.findFilter);
            Selected = new FindProperties(ChosenFilter);
            CancelButton = AddButton("Cancel", DialogResult.Cancel);
            AddButton("Find previous", DialogResult.OK).Click += delegate { Result = Choice.First; };
            AcceptButton = AddButton("Find next", DialogResult.OK);
        }

        internal class FindProperties
        {
            LogFilter filter;

            internal FindProperties(LogFilter filter)
            {
                this.filter = filter;
            }

            [TypeConverter(typeof(FilterSetConverter))]
            public LogFilter Filter { get { return filter; } }
        }
    }
}
