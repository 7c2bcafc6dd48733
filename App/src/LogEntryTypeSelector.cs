/*
 * Shows a checklist with a leading "Select All" item followed by every LogEntryType name, and
 * keeps selectedTypes in step with the checks. The constructor copies the keys of the given
 * dictionary into selectedTypes, which acts as a set with null values. The Load event fills the
 * list, checking each type already in that set. Toggling a type item adds or removes it through
 * SetSelected. Toggling "Select All" pushes its state to every type item, whose own ItemCheck
 * events do the updating, and any exception in the handlers is swallowed.
 */
namespace App
{
    using DevExpress.XtraEditors;
    using LogicNP.CryptoLogger;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Checklist editor for a set of log entry types, held as the keys of selectedTypes.
    /// </summary>
    public class LogEntryTypeSelector : XtraUserControl
    {
        private IContainer components;
        private CheckedListBoxControl checkedListBox;
        /// <summary>
        /// Only the keys matter, and every value is null. Callers read the selection from here
        /// after the user edits it.
        /// </summary>
        internal Dictionary<LogEntryType, object> selectedTypes = new Dictionary<LogEntryType, object>();
        /// <summary>
        /// Index 0 holds "Select All", so the type items start at index 1 and follow the order of
        /// Enum.GetNames.
        /// </summary>
        private int firstTypeIndex = 1;

        public LogEntryTypeSelector(Dictionary<LogEntryType, object> types)
        {
            // The keys are copied into a separate dictionary, so checking items changes only
            // selectedTypes and never the caller's dictionary.
            foreach (LogEntryType type in types.Keys)
            {
                this.selectedTypes[type] = null;
            }
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs on Load rather than in the constructor, so the check states come from
        /// selectedTypes as it stands at that moment.
        /// </summary>
        private void FillItems()
        {
            try
            {
                this.checkedListBox.Items.Add("Select All");
                foreach (string str in Enum.GetNames(typeof(LogEntryType)))
                {
                    LogEntryType type = (LogEntryType) Enum.Parse(typeof(LogEntryType), str);
                    // Each item is stored by its enum name, which OnItemCheck parses back. Types
                    // not in selectedTypes start unchecked, and "Select All" always starts
                    // unchecked.
                    this.checkedListBox.Items.Add(str, this.selectedTypes.ContainsKey(type) ? CheckState.Checked : CheckState.Unchecked);
                }
            }
            catch
            {
            }
        }

        private void OnItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            try
            {
                if (e.Index != 0)
                {
                    // The items at indexes 2 and 3, which are the second and third enum names, are
                    // linked: changing either one sets the other to the same state. For example,
                    // unchecking index 3 also unchecks index 2.
                    if (e.Index - this.firstTypeIndex == 1)
                    {
                        this.checkedListBox.SetItemCheckState(e.Index + 1, e.State);
                    }
                    else if (e.Index - this.firstTypeIndex == 2)
                    {
                        this.checkedListBox.SetItemCheckState(e.Index - 1, e.State);
                    }
                    // The item's text is the enum name, so parsing it recovers the type whose
                    // selection changes.
                    LogEntryType type = (LogEntryType) Enum.Parse(typeof(LogEntryType), this.checkedListBox.Items[e.Index].Value.ToString());
                    this.SetSelected(type, e.State == CheckState.Checked);
                }
                else
                {
                    int num;
                    // Each SetItemCheckState raises ItemCheck again, and the Index != 0 branch
                    // updates selectedTypes for every type.
                    for (num = this.firstTypeIndex; num < this.checkedListBox.Items.Count; num++)
                    {
                        this.checkedListBox.SetItemCheckState(num, e.State);
                    }
                }
            }
            catch
            {
            }
        }

        private void SetSelected(LogEntryType type, bool selected)
        {
            try
            {
                // Adding a type that is already present only overwrites its null value, and
                // removing an absent type does nothing, so repeated events leave the set
                // unchanged.
                if (selected)
                {
                    this.selectedTypes[type] = null;
                }
                else
                {
                    this.selectedTypes.Remove(type);
                }
            }
            catch
            {
            }
        }

        private void InitializeComponent()
        {
            this.checkedListBox = new CheckedListBoxControl();
            ((ISupportInitialize) this.checkedListBox).BeginInit();
            base.SuspendLayout();
            this.checkedListBox.CheckOnClick = true;
            this.checkedListBox.Dock = DockStyle.Fill;
            this.checkedListBox.HotTrackItems = true;
            this.checkedListBox.Location = new Point(0, 0);
            this.checkedListBox.Name = "checkedListBoxControl1";
            this.checkedListBox.Size = new Size(240, 0x1a5);
            this.checkedListBox.TabIndex = 0;
            this.checkedListBox.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.OnItemCheck);
            base.AutoScaleDimensions = new SizeF(7f, 16f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.checkedListBox);
            base.Name = "CheckedListBoxControl";
            base.Size = new Size(240, 0x1a5);
            base.Load += new EventHandler(this.OnLoad);
            ((ISupportInitialize) this.checkedListBox).EndInit();
            base.ResumeLayout(false);
        }

        private void OnLoad(object sender, EventArgs e)
        {
            try
            {
                this.FillItems();
            }
            catch
            {
            }
        }
    }
}
