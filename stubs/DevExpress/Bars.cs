// Stand-in for the DevExpress WinForms controls the viewer calls: only the members it uses, built on Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarButtonStyle { Default, Check }
    public enum BarCanDockStyle { Top, Bottom }
    public enum BarDockStyle { Top, Bottom }
    public enum BarItemPaintStyle { CaptionGlyph }
    public enum BarItemVisibility { Always, Never }
    public enum BarStaticItemSize { None, Spring }

    public class BarShortcut
    {
        public BarShortcut(Keys key) { Key = key; }
        internal Keys Key { get; }
    }

    public class ItemClickEventArgs : EventArgs
    {
        internal ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>One place an item shows in a bar, submenu or popup menu; a group starts with a separator.</summary>
    public class LinkPersistInfo
    {
        readonly BarItem item;
        readonly bool beginGroup;

        public LinkPersistInfo(BarItem item, bool beginGroup = false)
        {
            this.item = item;
            this.beginGroup = beginGroup;
        }

        internal static void Fill(ToolStripItemCollection target, List<LinkPersistInfo> links)
        {
            foreach (LinkPersistInfo link in links)
            {
                if (link.beginGroup)
                    target.Add(link.item.Track(new ToolStripSeparator()));
                target.Add(link.item.Track(link.item.CreateView()));
            }
        }

        internal static void SyncAll(List<LinkPersistInfo> links)
        {
            foreach (LinkPersistInfo link in links) link.item.SyncViews();
        }
    }

    /// <summary>
    /// A command shown as a ToolStrip item in every bar and menu that links it; its state is
    /// pushed to all of them whenever it changes.
    /// </summary>
    public class BarItem : Component
    {
        readonly List<ToolStripItem> views = new List<ToolStripItem>();
        string caption;
        Image glyph;
        bool enabled = true;
        BarItemVisibility visibility;

        public string Caption { get { return caption; } set { caption = value; SyncViews(); } }
        public Image Glyph { get { return glyph; } set { glyph = value; SyncViews(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; SyncViews(); } }
        public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; SyncViews(); } }
        public BarShortcut ItemShortcut { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public event ItemClickEventHandler ItemClick;

        internal virtual ToolStripItem CreateView()
        {
            var view = new ToolStripMenuItem();
            view.Click += delegate { OnClick(); };
            return view;
        }

        internal virtual void OnClick()
        {
            if (ItemClick != null) ItemClick(this, new ItemClickEventArgs(this));
        }

        internal ToolStripItem Track(ToolStripItem view)
        {
            views.Add(view);
            Sync(view);
            return view;
        }

        internal void SyncViews()
        {
            foreach (ToolStripItem view in views) Sync(view);
        }

        internal virtual void Sync(ToolStripItem view)
        {
            view.Available = visibility != BarItemVisibility.Never;
            if (view is ToolStripSeparator) return;
            view.Text = caption;
            view.Image = glyph;
            view.Enabled = enabled;
            var menuItem = view as ToolStripMenuItem;
            if (menuItem != null && ItemShortcut != null) menuItem.ShortcutKeys = ItemShortcut.Key;
        }
    }

    /// <summary>A button that can stay pressed (Down); toggling items flip it on each click.</summary>
    public class BarBaseButtonItem : BarItem
    {
        bool down;

        public bool Down
        {
            get { return down; }
            set
            {
                if (down == value) return;
                down = value;
                SyncViews();
                OnDownChanged();
            }
        }

        internal virtual bool Toggles { get { return false; } }
        internal virtual void OnDownChanged() { }

        internal override void OnClick()
        {
            if (Toggles) Down = !Down;
            base.OnClick();
        }

        internal override void Sync(ToolStripItem view)
        {
            base.Sync(view);
            var menuItem = view as ToolStripMenuItem;
            if (menuItem != null) menuItem.Checked = down;
        }
    }

    public class BarButtonItem : BarBaseButtonItem
    {
        public BarButtonStyle ButtonStyle { get; set; }
        internal override bool Toggles { get { return ButtonStyle == BarButtonStyle.Check; } }
    }

    /// <summary>CheckedChanged is raised whenever Checked changes, by a click or by code.</summary>
    public class BarCheckItem : BarBaseButtonItem
    {
        public bool Checked { get { return Down; } set { Down = value; } }
        public event ItemClickEventHandler CheckedChanged;
        internal override bool Toggles { get { return true; } }

        internal override void OnDownChanged()
        {
            if (CheckedChanged != null) CheckedChanged(this, new ItemClickEventArgs(this));
        }
    }

    public class BarListItem : BarItem { }

    public class BarSubItem : BarItem
    {
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public event EventHandler Popup;

        internal override ToolStripItem CreateView()
        {
            var view = new ToolStripMenuItem();
            LinkPersistInfo.Fill(view.DropDownItems, LinksPersistInfo);
            view.DropDownOpening += delegate { if (Popup != null) Popup(this, EventArgs.Empty); };
            return view;
        }
    }

    public class BarStaticItem : BarItem
    {
        public BarStaticItemSize AutoSize { get; set; }
        public StringAlignment TextAlignment { get; set; }
        public int Width { get; set; }

        internal override ToolStripItem CreateView()
        {
            return new ToolStripStatusLabel
            {
                Spring = AutoSize == BarStaticItemSize.Spring,
                TextAlign = TextAlignment == StringAlignment.Near ? ContentAlignment.MiddleLeft
                    : TextAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter,
            };
        }
    }

    /// <summary>An editor in a bar or menu: here a drop-down list of the image combo box's items.</summary>
    public class BarEditItem : BarItem
    {
        readonly List<ToolStripComboBox> combos = new List<ToolStripComboBox>();
        object editValue;

        public RepositoryItem Edit { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public int Width { get; set; }
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                foreach (ToolStripComboBox combo in combos) Select(combo);
                if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            }
        }

        internal override ToolStripItem CreateView()
        {
            var combo = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            combo.SelectedIndexChanged += delegate
            {
                var item = combo.SelectedItem as ImageComboBoxItem;
                if (item != null) EditValue = item.Value;
            };
            combos.Add(combo);
            return combo;
        }

        internal override void Sync(ToolStripItem view)
        {
            view.Available = Visibility != BarItemVisibility.Never;
            view.Enabled = Enabled;
            view.ToolTipText = Caption;
            var combo = view as ToolStripComboBox;
            if (combo == null) return;
            if (Width > 0) combo.Width = Width;
            combo.Items.Clear();
            var edit = Edit as RepositoryItemImageComboBox;
            if (edit != null)
                foreach (ImageComboBoxItem item in edit.Items) combo.Items.Add(item);
            Select(combo);
        }

        void Select(ToolStripComboBox combo)
        {
            int index = -1;
            for (int i = 0; i < combo.Items.Count; i++)
                if (editValue != null && Equals(((ImageComboBoxItem)combo.Items[i]).Value, editValue)) index = i;
            combo.SelectedIndex = index;
        }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class Bar
    {
        public string BarName { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarOptions OptionsBar { get; } = new BarOptions();
        public string Text { get; set; }
    }

    /// <summary>The strip along one edge of the form that holds the bars docked there.</summary>
    public class BarDockControl : Panel { }

    /// <summary>
    /// Builds its bars when initialisation ends: the main menu as a MenuStrip, the status bar as a
    /// StatusStrip, each in the dock control on its edge.
    /// </summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container) { container.Add(this); }

        public bool AllowCustomization { get; set; }
        public bool AllowMoveBarOnToolbar { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool AllowShowToolbarsPopup { get; set; }
        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public DockManager DockManager { get; set; }
        public Control Form { get; set; }
        public List<BarItem> Items { get; } = new List<BarItem>();
        public Bar MainMenu { get; set; }
        public int MaxItemId { get; set; }
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public bool ShowFullMenus { get; set; }
        public Bar StatusBar { get; set; }

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit()
        {
            foreach (Bar bar in Bars)
            {
                ToolStrip strip = bar == StatusBar ? new StatusStrip() : bar == MainMenu ? new MenuStrip() : new ToolStrip();
                strip.Text = bar.Text;
                LinkPersistInfo.Fill(strip.Items, bar.LinksPersistInfo);
                DockStyle edge = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
                BarDockControl host = DockControls.Find(c => c.Dock == edge);
                strip.Dock = edge;
                host.Controls.Add(strip);
                int height = 0;
                foreach (Control c in host.Controls) height += c.PreferredSize.Height;
                host.Height = height;
                if (bar == MainMenu && Form is Form) ((Form)Form).MainMenuStrip = (MenuStrip)strip;
            }
        }
    }

    /// <summary>A context menu (ContextMenuStrip) of linked items, built when first shown.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        ContextMenuStrip strip;

        public PopupMenu(IContainer container) { container.Add(this); }

        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarManager Manager { get; set; }
        public string Name { get; set; }
        public event CancelEventHandler BeforePopup;

        public void ShowPopup(Point point) { ShowPopup(Manager, point); }

        public void ShowPopup(BarManager manager, Point point)
        {
            var e = new CancelEventArgs();
            if (BeforePopup != null) BeforePopup(this, e);
            if (e.Cancel) return;
            if (strip == null)
            {
                strip = new ContextMenuStrip();
                LinkPersistInfo.Fill(strip.Items, LinksPersistInfo);
            }
            LinkPersistInfo.SyncAll(LinksPersistInfo);
            strip.Show(point);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
