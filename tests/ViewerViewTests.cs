extern alias viewer;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using viewer::App;
using DevExpress.XtraBars;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using Xunit;

namespace Tests
{
    using static ViewerTests;

    // The viewer's views, find, entry details and copying, driven through its menus behind the licence check.
    public class ViewerViewTests
    {
        const int Message = 0, Enter = 1, Leave = 2, Text = 4, Int = 6, Buffer = 18, Properties = 23, Bitmap = 26, Icon = 27, List = 30, Table = 31;

        static void Set<T>(ref T field, int value)
        {
            field = (T)Enum.ToObject(typeof(T), value);
        }

        static LogEntry Add(MainForm form, string message, string source, int type = Message, LogEntryData data = null, int level = 0)
        {
            LogEntry e = new LogEntry();
            e.message = message;
            e.source = source;
            e.category = "app";
            e.context = "host";
            Set(ref e.entryType, type);
            Set(ref e.level, level);
            e.logEntryValue = data ?? LogEntryData.Empty;
            form.AddLogEntry(e);
            Call(form, "OnIdle", null, EventArgs.Empty);
            return e;
        }

        static void Raise(object o, string evt, EventArgs e)
        {
            Type t = o.GetType();
            FieldInfo f = null;
            for (; f == null; t = t.BaseType) f = t.GetField(evt, BindingFlags.NonPublic | BindingFlags.Instance);
            ((Delegate)f.GetValue(o)).DynamicInvoke(o, e);
        }

        // A right click at a point of a control, as Windows Forms passes it on.
        static void RightClick(Control c, int x, int y)
        {
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Right, 1, x, y, 0) });
        }

        static XtraTabControl Tabs(MainForm form)
        {
            return Get<XtraTabControl>(form, "documentTabs");
        }

        static string[] Names(MainForm form)
        {
            return Tabs(form).TabPages.Cast<XtraTabPage>().Select(p => p.Text).ToArray();
        }

        static string[] Messages(LogTreeView view)
        {
            return view.logTree.Nodes.Select(n => n.GetValue(1).ToString()).ToArray();
        }

        // Answers the next dialog of type T once it is shown: edit runs on it, then its button with that text is clicked.
        static void Answer<T>(string button, Action<T> edit = null) where T : Form
        {
            ViewerTests.Answer(typeof(T).Name, dialog =>
            {
                if (edit != null) edit((T)dialog);
                dialog.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().First(b => b.Text == button).PerformClick();
            });
        }

        static object Edited(Form dialog)
        {
            return dialog.Controls.OfType<PropertyGrid>().Single().SelectedObject;
        }

        [Fact]
        public void PageMenuAddsEditsDuplicatesAndRemovesViews()
        {
            MainForm form = ViewerTests.Open();
            try
            {
                Add(form, "one", "s1");
                Answer<OptionsForm>("OK", d => ((OptionsForm.ViewProperties)Edited(d)).Name = "second");
                Click(form, "refreshItem");
                Assert.Equal(2, Names(form).Length);
                Assert.Equal("second", Names(form)[1]);
                Tabs(form).SelectedTabPage = Tabs(form).TabPages[1];
                Assert.Equal(new[] { "one" }, Messages(form.activeTab));

                Answer<OptionsForm>("OK", d => ((OptionsForm.ViewProperties)Edited(d)).Name = "renamed");
                Click(form, "renamePageItem");
                Assert.Equal("renamed", Names(form)[1]);

                Answer<OptionsForm>("OK");
                Click(form, "copyPageItem");
                Assert.Equal(3, Names(form).Length);
                Assert.StartsWith("renamed", Names(form)[2]);

                // The last view is closed with its log list focused, as a click on a row leaves it.
                ViewerTests.Show(form);
                Tabs(form).SelectedTabPage = Tabs(form).TabPages[2];
                string last = Names(form)[2];
                form.activeTab.logTree.Focus();
                Assert.True(form.activeTab.logTree.ContainsFocus);
                Click(form, "removeItem");
                Assert.Equal(2, Names(form).Length);
                Assert.DoesNotContain(last, Names(form));
                Assert.NotNull(Tabs(form).SelectedTabPage);
                form.activeTab.logTree.Focus();
                Tabs(form).Refresh();

                Click(form, "closeOtherPagesItem");
                Assert.Single(Names(form));
                Assert.Single(form.project.sections);
            }
            finally
            {
                ViewerTests.Close(form);
            }
        }
        [Fact]
        public void QuickFilterOpensAViewOfTheClickedValueAndJumpFindsTheEntryThere()
        {
            MainForm form = ViewerTests.Open();
            try
            {
                Add(form, "one", "s1");
                Add(form, "two", "s2");
                Add(form, "three", "s1");
                LogTreeView all = form.activeTab;
                RightClick(all.logTree, 10, 20 + (all.logTree.Font.Height + 4) * 5 / 2);
                Assert.Equal("three", form.clickedEntry.Record.message);
                Click(form, "addSessionCriteriaItem");
                Assert.Equal(2, Names(form).Length);
                LogTreeView s1 = form.loadedPages[1];
                Assert.Equal(new[] { "one", "three" }, Messages(s1));

                RightClick(all.logTree, 10, 20 + (all.logTree.Font.Height + 4) * 5 / 2);
                var views = Get<DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox>(form, "criteriaComboBox").Items;
                Assert.Equal(new[] { s1.settings.Name }, views.Cast<object>().Select(v => v.ToString()));
                Get<BarEditItem>(form, "criteriaEditItem").EditValue = s1;
                Assert.Same(s1, form.activeTab);
                Assert.Equal("three", s1.logTree.FocusedNode.GetValue(1).ToString());
            }
            finally
            {
                ViewerTests.Close(form);
            }
        }

        [Fact]
        public void FilterAndHighlightItemsTurnTheViewsFilterAndColoursOff()
        {
            MainForm form = ViewerTests.Open();
            try
            {
                LogFilter filter = form.activeTab.settings.Filter;
                SessionFilter session = (SessionFilter)filter.AddFilter(typeof(SessionFilter));
                session.Enabled = true;
                session.Patterns = new[] { "s1" };
                LogRule rule = form.activeTab.settings.Rules[0];
                rule.Enabled = true;
                rule.Color = System.Drawing.Color.Red;
                Add(form, "one", "s1");
                LogEntry two = Add(form, "two", "s2", level: 4);
                Assert.Equal(new[] { "one" }, Messages(form.activeTab));

                Raise(Get<BarSubItem>(form, "pageMenuItem"), "Popup", EventArgs.Empty);
                Click(form, "pageFilterItem");
                Assert.Equal(new[] { "one", "two" }, Messages(form.activeTab));
                System.Drawing.Color color = System.Drawing.Color.Empty;
                Assert.True(form.activeTab.settings.TryGetColor(two, ref color));
                Click(form, "pageHighlightItem");
                Assert.False(form.activeTab.settings.TryGetColor(two, ref color));
                Click(form, "pageFilterItem");
                Assert.Equal(new[] { "one" }, Messages(form.activeTab));
            }
            finally
            {
                ViewerTests.Close(form);
            }
        }

        [Fact]
        public void RulesOpenAViewPerSessionAndReapplyingRebuildsThem()
        {
            MainForm form = ViewerTests.Open();
            try
            {
                RuleSpec rule = new RuleSpec();
                rule.Enabled = true;
                rule.Flags = Attributes.Attribute1;
                rule.Config.Name = "auto %" + StringTable.ReadString(85) + "%";
                form.project.Filters.Add(rule);
                Add(form, "one", "s1");
                Add(form, "two", "s2");
                Add(form, "three", "s1");
                Assert.Equal(new[] { Names(form)[0], "auto s1", "auto s2" }, Names(form));
                Tabs(form).SelectedTabPage = Tabs(form).TabPages[2];
                Assert.Equal(new[] { "two" }, Messages(form.activeTab));

                Raise(Get<BarSubItem>(form, "pageMenuItem"), "Popup", EventArgs.Empty);
                Click(form, "startupOptionItem");
                Add(form, "four", "s3");
                Click(form, "closeAllTabsItem");
                Assert.Single(Names(form));

                Click(form, "startupOptionItem");
                Click(form, "closeAllTabsItem");
                Assert.Equal(new[] { "auto s1", "auto s2", "auto s3" }, Names(form).Skip(1));
                Assert.Equal(new[] { "one", "three" }, Messages(form.loadedPages[1]));
            }
            finally
            {
                ViewerTests.Close(form);
            }
        }

        [Fact]
        public void ColumnItemsBestFitAutoScrollAndClear()
        {
            MainForm form = ViewerTests.Open();
            try
            {
                LogTreeView view = form.activeTab;
                Raise(Get<PopupMenu>(form, "pageContextMenu"), "BeforePopup", new System.ComponentModel.CancelEventArgs());
                var process = view.logTree.Columns[6];
                Assert.True(process.Visible);
                Click(form, "processColumnItem");
                Assert.False(process.Visible);
                Click(form, "productColumnItem");
                Assert.True(view.logTree.Columns[4].Visible);

                for (int i = 0; i < 20; i++) Add(form, "entry " + i, "s1");
                Assert.True(view.logTree.TopVisibleNodeIndex > 0);
                Raise(Get<BarSubItem>(form, "pageMenuItem"), "Popup", EventArgs.Empty);
                Click(form, "showHiddenItemsItem");
                view.logTree.TopVisibleNodeIndex = 0;
                Add(form, "more", "s1");
                Assert.Equal(0, view.logTree.TopVisibleNodeIndex);

                int width = view.logTree.Columns[1].Width;
                Click(form, "bestFitColumnsItem");
                Assert.NotEqual(width, view.logTree.Columns[1].Width);

                // Cleared with the log list focused, as a click on a row leaves it: a new view is built.
                ViewerTests.Show(form);
                view.logTree.Focus();
                Assert.True(view.logTree.ContainsFocus);
                Click(form, "runCommandItem");
                Assert.Single(Names(form));
                Assert.Same(form.activeTab, Assert.Single(form.loadedPages));
                Assert.Empty(form.activeTab.logTree.Nodes);
                Add(form, "after clearing", "s1");
                Assert.Equal(new[] { "after clearing" }, Messages(form.activeTab));
            }
            finally
            {
                ViewerTests.Close(form);
            }
        }

        [Fact]
        public void FindDialogThenF3AndShiftF3StepThroughMatches()
        {
            MainForm form = ViewerTests.Open();
            try
            {
                Add(form, "apple", "s1");
                Add(form, "pear", "s1");
                Add(form, "apple pie", "s1");
                TreeList tree = form.activeTab.logTree;
                Answer<PageEditorForm>("Find next", d =>
                {
                    PatternFilter title = (PatternFilter)((PageEditorForm.FindProperties)Edited(d)).Filter.AddFilter(typeof(WindowTitleFilter));
                    title.Enabled = true;
                    title.Patterns = new[] { "apple" };
                });
                Click(form, "choosePageItem");
                Assert.Equal("apple", tree.FocusedNode.GetValue(1).ToString());
                Click(form, "advanceItem");
                Assert.Equal("apple pie", tree.FocusedNode.GetValue(1).ToString());
                Click(form, "retreatItem");
                Assert.Equal("apple", tree.FocusedNode.GetValue(1).ToString());
            }
            finally
            {
                ViewerTests.Close(form);
            }
        }

        // Right-clicks an item of one of the side lists and copies it through the menu that opens.
        static string CopyFromList(MainForm form, string list, int index)
        {
            ListView view = Get<ListView>(form, list);
            view.CreateControl();
            System.Drawing.Rectangle r = view.Items[index].Bounds;
            RightClick(view, r.X + 2, r.Y + 2);
            Click(form, "copyTextItem");
            return Clipboard.GetText();
        }

        [Fact]
        public void CopyCellAndSideListsPutTheirTextOnTheClipboard()
        {
            MainForm form = ViewerTests.Open();
            try
            {
                Add(form, "outer", "s1", Enter);
                Add(form, "count", "s2", Int, new IntData(5));
                TreeList tree = form.activeTab.logTree;
                tree.FocusedNode = tree.Nodes[0].Nodes[0];
                Assert.Equal("outer", CopyFromList(form, "pageListView", 0));
                Assert.Equal("s2", CopyFromList(form, "propertiesList", 3));
                Assert.Equal("count" + StringTable.ReadString(13655) + "5", CopyFromList(form, "mainTabListView", 0));

                RightClick(tree, 10, 25);
                Click(form, "copySelectedTextItem");
                Assert.Equal("outer", Clipboard.GetText());
            }
            finally
            {
                ViewerTests.Close(form);
            }
        }

        [Fact]
        public void FocusedEntryFillsThePropertiesAndValueListsAndTheTextViewer()
        {
            MainForm form = ViewerTests.Open();
            try
            {
                Add(form, "count", "s1", Int, new IntData(5));
                Add(form, "hello", "s2", Text, new TextData("body text"));
                TreeList tree = form.activeTab.logTree;
                tree.FocusedNode = tree.Nodes[1];

                ListView properties = Get<ListView>(form, "propertiesList");
                Assert.Equal("hello", properties.Items[0].SubItems[1].Text);
                Assert.Equal("s2", properties.Items[3].SubItems[1].Text);
                ListView values = Get<ListView>(form, "detailsList");
                Assert.Equal("count", values.Items[0].Text);
                Assert.Equal("5", values.Items[0].SubItems[1].Text);
                Control viewer = Get<Panel>(form, "listPanel").Controls.Cast<Control>().Single();
                Assert.IsType<TextViewerControl>(viewer);
                Assert.Equal("body text", viewer.Controls[0].Text);
            }
            finally
            {
                ViewerTests.Close(form);
            }
        }

        [Fact]
        public void EachEntryTypeIsShownInItsViewer()
        {
            MainForm form = ViewerTests.Open();
            try
            {
                System.IO.MemoryStream png = new System.IO.MemoryStream(), ico = new System.IO.MemoryStream();
                new System.Drawing.Bitmap(4, 3).Save(png, System.Drawing.Imaging.ImageFormat.Png);
                System.Drawing.SystemIcons.Application.Save(ico);
                PlainTextField list = new PlainTextField();
                list.Append("a");
                list.Append("b");
                DelimitedTextField props = new DelimitedTextField();
                props.AppendField("General");
                props.AppendPair("name", "value");
                RecordField table = new RecordField(true, 2);
                foreach (string cell in new[] { "A", "B", "x", "y" }) table.WriteItem(cell);
                Add(form, "bytes", "s", Buffer, new BytesField(new byte[] { 1, 2, 3 }));
                Add(form, "image", "s", Bitmap, new BytesField(png.ToArray()));
                Add(form, "icon", "s", Icon, new BytesField(ico.ToArray()));
                Add(form, "list", "s", List, list);
                Add(form, "props", "s", Properties, props);
                Add(form, "table", "s", Table, table);
                TreeList tree = form.activeTab.logTree;
                Panel panel = Get<Panel>(form, "listPanel");
                Func<int, Control> show = i => { tree.FocusedNode = tree.Nodes[i]; return panel.Controls.Cast<Control>().Single(); };

                Assert.StartsWith("00000000  01 02 03    ", Get<Control>(show(0), "byteViewer").Text);
                Assert.Equal(4, Get<System.Drawing.Bitmap>(show(1), "bitmap").Width);
                Assert.NotNull(Get<System.Drawing.Icon>(show(2), "icoImage"));
                Assert.Equal(new object[] { "a", "b" }, Get<ListBox>(show(3), "listBox").Items.Cast<object>());
                var rows = ((System.Collections.IList)Get<EditorSettings>(show(4), "settings").GetItems()).Cast<SettingItem>();
                Assert.Equal(new[] { "name=value" }, rows.Select(r => r.GetName() + "=" + r.GetValue()));
                ListView grid = Get<ListView>(show(5), "listView");
                Assert.Equal(new[] { "A", "B" }, grid.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                Assert.Equal(new[] { "x", "y" }, grid.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text));
            }
            finally
            {
                ViewerTests.Close(form);
            }
        }

        [Fact]
        public void ViewFilterKeepsEntriesThatEveryActiveFilterMatches()
        {
            LogFilter filter = new LogFilter();
            SessionFilter session = (SessionFilter)filter.AddFilter(typeof(SessionFilter));
            session.Enabled = true;
            session.Patterns = new[] { "web" };
            ThreadFilter thread = (ThreadFilter)filter.AddFilter(typeof(ThreadFilter));
            thread.Enabled = true;
            thread.ThreadIDs = new[] { 7 };
            HostNameFilter inactive = (HostNameFilter)filter.AddFilter(typeof(HostNameFilter));
            inactive.Patterns = new[] { "elsewhere" };
            Func<string, int, bool> keeps = (source, id) => filter.IsMatch(new LogEntry { source = source, category = "app", context = "host", sequence = id });

            Assert.True(keeps("web-1", 7));
            Assert.False(keeps("db", 7));
            Assert.False(keeps("web-1", 8));
            thread.MatchMode = PolarityMode.Invert;
            Assert.True(keeps("web-1", 8));
            Assert.False(keeps("web-1", 7));
        }

        [Fact]
        public void AndAndOrFiltersWithAnUnsetInnerFilterSaveAndClone()
        {
            Func<LogFilter2, LogFilter2[]> inner = f => f is AndFilter a ? new[] { a.Filter1, a.Filter2 } : new[] { ((OrFilter)f).Filter1, ((OrFilter)f).Filter2 };
            foreach (LogFilter2 filter in new LogFilter2[] { new AndFilter { Filter1 = new LevelFilter() }, new OrFilter { Filter2 = new LevelFilter() } })
            {
                XmlNode node = new XmlDocument().CreateElement("filter");
                filter.SaveToXml(node);
                LogFilter2 copy = filter.Clone();
                // The unset filter's element stays empty; the copy has a copy of the set filter and the same unset one.
                Assert.Equal(inner(filter).Select(f => f != null), node.ChildNodes.Cast<XmlNode>().Select(n => n.Attributes.Count > 0));
                Assert.Equal(inner(filter).Select(f => f != null), inner(copy).Select(f => f != null));
                Assert.DoesNotContain(inner(filter).First(f => f != null), inner(copy));
            }
        }

        // The property grid's side of a drop-down editor: the drop-down runs pick on the control it shows.
        class DropDown : IWindowsFormsEditorService, ITypeDescriptorContext
        {
            internal Action<Control> Pick;
            public void DropDownControl(Control control) { Pick(control); }
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.None; }
            public object GetService(Type type) { return this; }
            public object Instance { get; set; }
            public IContainer Container { get { return null; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
        }

        [Fact]
        public void ThreadIdEditorKeepsThePickedIdsOnlyWhenOkClosesIt()
        {
            ThreadFilter thread = new ThreadFilter { ThreadIDs = new[] { 3 } };
            UITypeEditor editor = (UITypeEditor)TypeDescriptor.GetProperties(thread)["ThreadIDs"].GetEditor(typeof(UITypeEditor));
            foreach (string button in new[] { "sbOK_Click", "sbCancel_Click", null })
            {
                DropDown dropDown = new DropDown { Instance = thread };
                dropDown.Pick = picker =>
                {
                    Get<TextBox>(picker, "tbId").Text = "7";
                    Call(picker, "sbAdd_Click", null, EventArgs.Empty);
                    if (button != null) Call(picker, button, null, EventArgs.Empty);
                };
                // OK keeps the added id; Cancel, or closing the drop-down without a button, keeps the old ids.
                Assert.Equal(button == "sbOK_Click" ? new[] { 3, 7 } : new[] { 3 }, editor.EditValue(dropDown, dropDown, thread.ThreadIDs));
            }
        }

        [Fact]
        public void FindLooksIntoCollapsedLevelsAndStopsAtEitherEndWithoutWrapping()
        {
            MainForm form = ViewerTests.Open();
            try
            {
                Add(form, "method", "s1", Enter);
                Add(form, "inner apple", "s1");
                Add(form, "method", "s1", Leave);
                Add(form, "outer apple", "s1");
                LogTreeView view = form.activeTab;
                LogFilter filter = new LogFilter();
                WindowTitleFilter title = (WindowTitleFilter)filter.AddFilter(typeof(WindowTitleFilter));
                title.Enabled = true;
                title.Patterns = new[] { "apple" };
                Func<string> focused = () => view.logTree.FocusedNode.GetValue(1).ToString();
                BarStaticItem status = Get<BarStaticItem>(form, "statusItem");

                Assert.True(view.FindNext(filter));
                Assert.Equal("inner apple", focused());
                Assert.True(view.FindNext(filter));
                Assert.Equal("outer apple", focused());
                Assert.False(view.FindNext(filter));
                Assert.Equal("outer apple", focused());
                Assert.Equal(StringTable.ReadString(23591), status.Caption);
                Assert.True(view.FindPrevious(filter));
                Assert.Equal("inner apple", focused());
                Assert.Equal(string.Empty, status.Caption);
                Assert.False(view.FindPrevious(filter));
                Assert.Equal(StringTable.ReadString(23710), status.Caption);
            }
            finally
            {
                ViewerTests.Close(form);
            }
        }
    }
}
