extern alias viewer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using viewer::App;
using Xunit;

namespace Tests
{
    using static ViewerTests;

    // The project file, the layout, the connection and host-list dialogs and the About box, driven
    // through MainForm's menu items behind its licence check (see ViewerTests).
    public class ViewerProjectTests
    {
        [Fact]
        public void ProjectSavedThenOpenedGivesBackItsViewsAndSettings()
        {
            string path = Path.GetTempFileName();
            MainForm form = ViewerTests.Open();
            try
            {
                SettingsFile first = form.project;
                Click(form, "newDocumentItem");
                SettingsFile project = form.project;
                Assert.NotSame(first, project);
                project.PipeName = "pipe-2";
                project.Hosts = "127.0.0.1#127.0.0.2";
                project.LiveRefreshEnabled = false;
                project.AutoViewsEnabled = false;
                form.AddDocument(new LogConfig { Name = "errors", FilterEnabled = false }, false);
                project.Filters.Add(new RuleSpec { Enabled = true, Flags = Attributes.Attribute2 });
                form.MarkDirty();
                // Save As past its file dialog (whose filter is a token Mono refuses), then Save.
                Assert.True((bool)Call(form, "SaveDocumentTo", path));
                project.Port = 4600;
                form.MarkDirty();
                Click(form, "saveItem");
                Assert.False(form.isDirty);

                Call(form, "OpenDocument", path);
                SettingsFile opened = form.project;
                Assert.NotSame(project, opened);
                Assert.Equal(new object[] { "pipe-2", 4600, "127.0.0.1#127.0.0.2", false, false },
                    new object[] { opened.PipeName, opened.Port, opened.Hosts, opened.LiveRefreshEnabled, opened.AutoViewsEnabled });
                Assert.Equal(new[] { project.sections[0].Name, "errors" }, opened.sections.ConvertAll(c => c.Name));
                Assert.False(opened.sections[1].FilterEnabled);
                Assert.Single(opened.typeFilters);
                Assert.Equal(Attributes.Attribute2, Assert.Single(opened.Filters).Flags);
                Assert.Equal(2, form.loadedPages.Count);
                Assert.StartsWith(Path.GetFileNameWithoutExtension(path), form.Text);
            }
            finally
            {
                ViewerTests.Close(form);
                File.Delete(path);
            }
        }

        [Fact]
        public void PanelsToggleAndRestoreAndExitAsksThenSavesTheLayout()
        {
            string home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            MainForm form = ViewerTests.Open();
            try
            {
                ViewerTests.Show(form);
                form.DockManager.SaveLayoutToStream((Stream)Get<object>(form, "layoutStream"));
                DockPanel left = (DockPanel)Get<object>(form, "pageListDockPanel");
                Action openViewMenu = () => ((EventHandler)Get<object>(Get<object>(form, "viewMenuItem"), "Popup"))(null, EventArgs.Empty);
                openViewMenu();
                Click(form, "toggleLeftPanelItem");
                Click(form, "toggleRightPanelItem");
                Assert.Equal(DockVisibility.Hidden, left.Visibility);
                Assert.Equal(DockVisibility.Hidden, ((DockPanel)Get<object>(form, "propertiesDockPanel")).Visibility);
                Assert.Equal(DockVisibility.Visible, ((DockPanel)Get<object>(form, "detailsDockPanel")).Visibility);
                Click(form, "restoreLayoutItem");
                Assert.Equal(DockVisibility.Visible, left.Visibility);
                openViewMenu();
                Click(form, "toggleLeftPanelItem");
                MemoryStream layout = new MemoryStream();
                form.DockManager.SaveLayoutToStream(layout);

                form.MarkDirty();
                Answer("MessageBoxForm", box => box.DialogResult = DialogResult.Cancel);
                Click(form, "closeItem");
                Assert.False(form.IsDisposed);
                // Yes saves first; a Save As that fails (Mono refuses its filter token) keeps the form open too.
                using (ViewerTransportTests.Answer(new Queue<Action<Form>>(new Action<Form>[] { box => box.DialogResult = DialogResult.Yes, box => box.DialogResult = DialogResult.OK })))
                    Click(form, "closeItem");
                Assert.False(form.IsDisposed);
                Assert.True(form.isDirty);
                Assert.False(Directory.Exists(home));
                Answer("MessageBoxForm", box => box.DialogResult = DialogResult.No);
                Click(form, "closeItem");
                Assert.True(form.IsDisposed);
                string file = Assert.Single(Directory.GetFiles(home, "*", SearchOption.AllDirectories));
                Assert.Contains(Convert.ToBase64String(layout.ToArray()), File.ReadAllText(file));
            }
            finally
            {
                ViewerTests.Close(form);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
                if (Directory.Exists(home))
                    Directory.Delete(home, true);
            }
        }

        [Fact]
        public void ConnectionOptionsAndHostListAreApplied()
        {
            MainForm form = ViewerTests.Open();
            try
            {
                object pipe = Get<object>(form, "primaryConnection");
                Answer("ConnectionSettingsForm", dialog =>
                {
                    ((ConnectionSettingsForm)dialog).Options.PipeName = "pipe-3";
                    dialog.DialogResult = DialogResult.OK;
                });
                Click(form, "editOptionsItem");
                Assert.Equal("pipe-3", form.project.PipeName);
                object restarted = Get<object>(form, "primaryConnection");
                Assert.NotSame(pipe, restarted);
                Assert.Equal("pipe-3", ((ServerOptions)Get<object>(restarted, "options")).GetPipeName());
                Assert.True(form.isDirty);

                Answer("SettingsForm", dialog =>
                {
                    ((SettingsForm.HostProperties)Get<object>(dialog, "hosts")).Hosts = " 127.0.0.1 # 10.0.0.2";
                    dialog.DialogResult = DialogResult.OK;
                });
                Click(form, "editSettingsItem");
                Assert.Equal("127.0.0.1#10.0.0.2", form.project.Hosts);
            }
            finally
            {
                ViewerTests.Close(form);
            }
        }

        // Which connections the options dialog restarts: the pipe on 1, the hosts on 2 or 8.
        [Fact]
        public void CopyFromFlagsEachChangedConnectionSetting()
        {
            SettingsFile project = new SettingsFile(null);
            SettingsFile edited = new SettingsFile(null);
            Assert.Equal(FileOpenFlags.None, project.CopyFrom(edited));
            edited.PipeName = "pipe-4";
            Assert.Equal(FileOpenFlags.ReadOnly, project.CopyFrom(edited));
            edited.Port = 4900;
            edited.Hosts = "127.0.0.1";
            Assert.Equal(FileOpenFlags.WriteOnly | FileOpenFlags.Truncate, project.CopyFrom(edited));
            Assert.Equal(new object[] { "pipe-4", 4900, "127.0.0.1" }, new object[] { project.PipeName, project.Port, project.Hosts });
        }

        [Fact]
        public void AboutShowsTheProductTag()
        {
            MainForm form = ViewerTests.Open();
            string caption = null;
            try
            {
                Answer("LicenseInfoForm", about =>
                {
                    caption = about.Text;
                    about.DialogResult = DialogResult.OK;
                });
                Click(form, "aboutItem");
                Assert.Equal(LogHelper.GetProductTag(), caption);
            }
            finally
            {
                ViewerTests.Close(form);
            }
        }
    }
}
