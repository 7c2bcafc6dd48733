// Stand-in for the DevExpress WinForms controls the viewer calls: only the members it uses, built on Windows Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form { }

    public class XtraUserControl : UserControl { }

    public class SimpleButton : Button { }

    public class TextEdit : TextBox
    {
        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // A numeric mask takes digits only.
            if (Properties.Mask.MaskType == MaskType.Numeric && !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
                e.Handled = true;
            base.OnKeyPress(e);
        }
    }

    /// <summary>
    /// A list of check boxes. ItemCheck is raised after an item's state has changed, whether the
    /// user or SetItemCheckState changed it, and not for items as they are added.
    /// </summary>
    public class CheckedListBoxControl : ListView, ISupportInitialize
    {
        bool adding;

        public CheckedListBoxControl()
        {
            CheckBoxes = true;
            View = View.List;
            Items = new CheckedListBoxItemCollection(this);
        }

        public new CheckedListBoxItemCollection Items { get; }
        public bool CheckOnClick { get; set; }
        public bool HotTrackItems { get; set; }
        public new event Controls.ItemCheckEventHandler ItemCheck;

        internal ListViewItemCollection Rows { get { return base.Items; } }

        internal int Add(object value, CheckState state)
        {
            adding = true;
            try { return base.Items.Add(new ListViewItem(Convert.ToString(value)) { Tag = new CheckedListBoxItem(value), Checked = state == CheckState.Checked }).Index; }
            finally { adding = false; }
        }

        public void SetItemCheckState(int index, CheckState state)
        {
            base.Items[index].Checked = state == CheckState.Checked;
        }

        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            base.OnItemChecked(e);
            if (!adding && ItemCheck != null)
                ItemCheck(this, new Controls.ItemCheckEventArgs(e.Item.Index, e.Item.Checked ? CheckState.Checked : CheckState.Unchecked));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            ListViewHitTestInfo hit = HitTest(e.Location);
            if (CheckOnClick && hit.Item != null && hit.Location != ListViewHitTestLocations.StateImage)
                hit.Item.Checked = !hit.Item.Checked;
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class CheckedListBoxItem
    {
        internal CheckedListBoxItem(object value) { Value = value; }
        public object Value { get; }
    }

    public class CheckedListBoxItemCollection
    {
        readonly CheckedListBoxControl owner;

        internal CheckedListBoxItemCollection(CheckedListBoxControl owner) { this.owner = owner; }

        public int Count { get { return owner.Rows.Count; } }
        public CheckedListBoxItem this[int index] { get { return (CheckedListBoxItem)owner.Rows[index].Tag; } }
        public int Add(object value, CheckState state = CheckState.Unchecked) { return owner.Add(value, state); }
        public void Clear() { owner.Rows.Clear(); }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        internal ButtonPredefines Kind { get; }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(object value, int imageIndex) : this(null, value, imageIndex) { }
        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
            ImageIndex = imageIndex;
        }

        internal string Description { get; }
        internal object Value { get; }
        internal int ImageIndex { get; }

        public override string ToString() { return Description ?? Convert.ToString(Value); }
    }

    public class ItemCheckEventArgs : EventArgs
    {
        internal ItemCheckEventArgs(int index, CheckState state) { Index = index; State = state; }
        public int Index { get; }
        public CheckState State { get; }
    }

    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Numeric }

    public class MaskProperties
    {
        public string EditMask { get; set; }
        public MaskType MaskType { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public MaskProperties Mask { get; } = new MaskProperties();
    }

    public class RepositoryItemImageComboBox : RepositoryItem
    {
        public bool AutoHeight { get; set; }
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        public string Name { get; set; }
        public ImageCollection SmallImages { get; set; }
    }

    public class ImageComboBoxItemCollection : CollectionBase
    {
        public ImageComboBoxItem this[int index] { get { return (ImageComboBoxItem)List[index]; } }
        public int Add(ImageComboBoxItem item) { return List.Add(item); }
        public void AddRange(ImageComboBoxItem[] items) { foreach (ImageComboBoxItem item in items) List.Add(item); }
    }
}
