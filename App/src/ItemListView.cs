using System.Collections;
using System.Text;
using System.Windows.Forms;

namespace App
{
    /// <summary>
    /// Shows the items of a list entry, one per row. Its static readers split the text that
    /// TextField.AppendText writes back into its items.
    /// </summary>
    public class ItemListView : UserControl, IViewHost
    {
        ListBox listBox = new ListBox();

        public ItemListView()
        {
            listBox.Dock = DockStyle.Fill;
            listBox.IntegralHeight = false;
            Controls.Add(listBox);
        }

        void IViewHost.ShowItem(LogEntry entry)
        {
            listBox.Items.Clear();
            byte[] bytes = entry.StringData.GetBytes();
            if (bytes != null)
            {
                foreach (object field in SplitFields(Encoding.UTF8.GetString(bytes)))
                    listBox.Items.Add(LogHelper.OrPlaceholderIfEmpty(field as string));
            }
        }

        Control IViewHost.HostControl
        {
            get { return this; }
        }

        /// <summary>
        /// Each item ends with the separator; an escaped separator (a backtick before it) belongs
        /// to the text. An empty slot gives null and the empty marker gives "".
        /// </summary>
        internal static ArrayList SplitFields(string text)
        {
            ArrayList fields = new ArrayList();
            int start = 0;
            for (int i = text.IndexOf(LogHelper.EscapeSource); i >= 0; i = text.IndexOf(LogHelper.EscapeSource, i + 1))
            {
                if (i > start && text[i - 1] == LogHelper.BacktickChar)
                    continue;
                string field = text.Substring(start, i - start);
                if (field.Length == 0)
                    fields.Add(null);
                else if (field == StringTable.ReadString(22901))
                    fields.Add(string.Empty);
                else
                    fields.Add(LogHelper.UnescapeBackticks(field));
                start = i + LogHelper.EscapeSource.Length;
            }
            return fields;
        }

        /// <summary>
        /// A properties entry is the same flat list: a category, its name/value pairs and a null
        /// after each category, then a closing null.
        /// </summary>
        internal static ArrayList ParseSections(string text)
        {
            return SplitFields(text);
        }
    }
}
