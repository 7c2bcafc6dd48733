extern alias viewer;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using viewer::App;
using Xunit;
using EntryLevel = viewer::LogicNP.CryptoLogger.LogEntryLevel;
using EntryType = viewer::LogicNP.CryptoLogger.LogEntryType;

namespace Tests
{
    // The viewer stops at its licence check in OnFormLoad (the licensing stand-in refuses), so these
    // tests build MainForm and run the steps of OnFormLoad that follow the check.
    public class ViewerTests
    {
        internal static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        internal static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        // Clicks a bar item as the stand-in's menu item passes a click on (a check item flips its
        // Checked state, then raises CheckedChanged).
        internal static void Click(DevExpress.XtraBars.BarItem item)
        {
            typeof(DevExpress.XtraBars.BarItem).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, null);
        }

        internal static void Click(MainForm form, string item)
        {
            Click(Get<DevExpress.XtraBars.BarItem>(form, item));
        }

        // Answers the next window whose type has this name, from the modal loop that shows it; after
        // ten seconds whatever modal window is open is cancelled, so a test cannot hang.
        internal static void Answer(string typeName, System.Action<Form> answer)
        {
            int ticks = 0;
            Timer timer = new Timer { Interval = 20 };
            timer.Tick += delegate
            {
                bool late = ++ticks > 500;
                foreach (Form open in Application.OpenForms)
                {
                    if (open.Visible && (open.GetType().Name == typeName || (late && open.Modal)))
                    {
                        timer.Dispose();
                        if (open.GetType().Name == typeName) answer(open); else open.DialogResult = DialogResult.Cancel;
                        return;
                    }
                }
                if (late)
                    timer.Dispose();
            };
            timer.Start();
        }

        internal static MainForm Open()
        {
            MainForm form = new MainForm();
            form.DockManager.ForceInitialize();
            form.DockManager.SaveLayoutToStream(new MemoryStream());
            form.SetStatus(string.Empty);
            form.DockManager.DockingOptions.ShowCaptionImage = true;
            Call(form, "CreateDocument", StringTable.ReadString(12494));
            return form;
        }

        // Shown without its Load handler, which would stop at the licence check.
        internal static void Show(MainForm form)
        {
            typeof(System.Windows.Forms.Form).GetEvent("Load").RemoveEventHandler(form, System.Delegate.CreateDelegate(typeof(System.EventHandler), form, typeof(MainForm).GetMethod("OnFormLoad", BindingFlags.NonPublic | BindingFlags.Instance)));
            form.Show();
        }

        internal static void Close(MainForm form)
        {
            Call(form, "StopAllConnections");
            form.Dispose();
        }

        [Fact]
        public void AddedEntryShowsInTheActiveView()
        {
            MainForm form = Open();
            try
            {
                LogEntry entry = new LogEntry("hello viewer", EntryLevel.Warning, EntryType.Message, null);
                entry.source = "session-1";
                entry.category = "app";
                entry.context = "host";
                form.AddLogEntry(entry);
                Call(form, "OnIdle", null, System.EventArgs.Empty);

                var nodes = form.activeTab.logTree.Nodes;
                Assert.Equal("hello viewer", Assert.Single(nodes).GetValue(1).ToString());
                Assert.Equal("session-1", nodes[0].GetValue(6));
            }
            finally
            {
                Close(form);
            }
        }
    }
}
