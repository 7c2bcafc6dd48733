extern alias viewer;
using System.IO;
using System.Reflection;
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
        internal static void Click(MainForm form, string item)
        {
            typeof(DevExpress.XtraBars.BarItem).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Get<object>(form, item), null);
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
