// Stand-in for the DevExpress WinForms controls the viewer calls: only the members it uses, built on Windows Forms.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
        public Image Image { get; set; }
    }

    public class TabPageChangedEventArgs : EventArgs
    {
        internal TabPageChangedEventArgs(XtraTabPage page) { Page = page; }
        public XtraTabPage Page { get; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    /// <summary>
    /// A TabControl whose pages are XtraTabPages. SelectedPageChanged is raised whenever the
    /// selected page changes, also when pages are added or removed; a page selected before it is
    /// added is selected once it is added.
    /// </summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        XtraTabPage shownPage, pendingPage;

        public XtraTabControl() { TabPages = new XtraTabPageCollection(this); }

        public DefaultBoolean HeaderAutoFill { get; set; }
        public new XtraTabPageCollection TabPages { get; }
        public event TabPageChangedEventHandler SelectedPageChanged;

        /// <summary>Raised by a page's close button; the viewer turns on no close buttons, so it never is.</summary>
        public event EventHandler CloseButtonClick { add { } remove { } }

        public DefaultBoolean MultiLine
        {
            get { return Multiline ? DefaultBoolean.True : DefaultBoolean.False; }
            set { Multiline = value == DefaultBoolean.True; }
        }

        public XtraTabPage SelectedTabPage
        {
            get { return (XtraTabPage)SelectedTab; }
            set
            {
                pendingPage = value != null && !TabPages.Contains(value) ? value : null;
                if (pendingPage != null) return;
                SelectedTab = value;
                CheckSelection();
            }
        }

        public XtraTabHitInfo CalcHitInfo(Point point)
        {
            var info = new XtraTabHitInfo();
            for (int i = 0; i < TabCount; i++)
                if (GetTabRect(i).Contains(point))
                {
                    info.HitTest = XtraTabHitTest.PageHeader;
                    info.Page = TabPages[i];
                }
            return info;
        }

        internal void Insert(int index, XtraTabPage page)
        {
            if (page.Image != null)
            {
                if (ImageList == null) ImageList = new ImageList();
                ImageList.Images.Add(page.Image);
                page.ImageIndex = ImageList.Images.Count - 1;
            }
            base.TabPages.Insert(index, page);
            if (page == pendingPage) SelectedTabPage = page;
            CheckSelection();
        }

        internal void Remove(XtraTabPage page)
        {
            // As in Clear: focus inside the page leaves it before the page goes.
            if (page.ContainsFocus) Focus();
            base.TabPages.Remove(page);
            CheckSelection();
        }

        internal void Clear()
        {
            // Focus inside a page moves to this control once the page is gone, and Mono's TabControl
            // then reads a selected page that no longer exists; so it moves here first.
            if (ContainsFocus) Focus();
            base.TabPages.Clear();
            CheckSelection();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            CheckSelection();
        }

        void CheckSelection()
        {
            XtraTabPage page = SelectedTabPage;
            if (page == shownPage) return;
            shownPage = page;
            if (SelectedPageChanged != null) SelectedPageChanged(this, new TabPageChangedEventArgs(page));
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class XtraTabPageCollection : CollectionBase
    {
        readonly XtraTabControl owner;

        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }

        public XtraTabPage this[int index] { get { return (XtraTabPage)List[index]; } }
        public void Add(XtraTabPage page) { List.Add(page); }
        public void AddRange(XtraTabPage[] pages) { foreach (XtraTabPage page in pages) List.Add(page); }
        public void Remove(XtraTabPage page) { List.Remove(page); }
        internal bool Contains(XtraTabPage page) { return List.Contains(page); }

        protected override void OnInsertComplete(int index, object value) { owner.Insert(index, (XtraTabPage)value); }
        protected override void OnRemoveComplete(int index, object value) { owner.Remove((XtraTabPage)value); }
        protected override void OnClearComplete() { owner.Clear(); }
    }
}

namespace DevExpress.XtraTab.ViewInfo
{
    public enum XtraTabHitTest { None, PageHeader }

    public class XtraTabHitInfo
    {
        public XtraTabHitTest HitTest { get; internal set; }
        public XtraTabPage Page { get; internal set; }
    }

    public class ClosePageButtonEventArgs : EventArgs
    {
        public XtraTabPage Page { get; internal set; }
    }
}
