using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LogicNP.CryptoLogger;
using LoggingDemo;
using Xunit;

namespace Tests
{
    // Drives the demo's Form1 as a user does: the form shown, a control clicked or changed.
    public class DemoTests
    {
        static T Get<T>(Form1 f, string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        }

        static void Click(Form1 f, string button)
        {
            Button b = Get<Button>(f, button);
            if (b.Parent is TabPage) Get<TabControl>(f, "tbCategories").SelectedTab = (TabPage)b.Parent;
            b.PerformClick();
        }

        // Shows the form, adds a stream target to the logger it made, runs the step and reads back what was written.
        static LogEntry[] Run(Action<Form1> step)
        {
            Form1 f = new Form1();
            f.Show();
            MemoryStream ms = new MemoryStream();
            StreamLogTarget t = new StreamLogTarget();
            t.Stream = ms;
            Get<Logger>(f, "log").Targets.Add(t);
            try { step(f); return LoggerTests.ReadEntries(ms); }
            finally { f.Close(); }
        }

        [Theory]
        [InlineData("btnLogMessage", LogEntryType.Message, "Server app started.", null)]
        [InlineData("btnLogString", LogEntryType.String, "cmdLine", "port=1199")]
        [InlineData("btnLogBool", LogEntryType.Bool, "serverRunning", "True")]
        [InlineData("btnLogInt", LogEntryType.Int, "numClients", "5")]
        [InlineData("btnLogDateTime", LogEntryType.Datetime, "lastConnection", null)]
        [InlineData("logException", LogEntryType.Exception, "Failed to communicate with client.", null)]
        [InlineData("logCurrentThread", LogEntryType.Properties, null, null)]
        [InlineData("btnLogCurrentAppDomain", LogEntryType.Properties, null, null)]
        [InlineData("btnLogSysInfo", LogEntryType.Properties, "System Information", null)]
        [InlineData("btnLogBitmap", LogEntryType.Bitmap, "Bitmap", null)]
        [InlineData("btnLogDrives", LogEntryType.Properties, "Drive Info", null)]
        [InlineData("btnLogArray", LogEntryType.List, "Misc objects array", null)]
        [InlineData("btnLogCollection", LogEntryType.List, "Collection", null)]
        [InlineData("btnLogDictionary", LogEntryType.Properties, "Dictionary", null)]
        [InlineData("btnLogAssert", LogEntryType.Assert, "Server settings file not found!", null)]
        [InlineData("btnLogSeparator", LogEntryType.Separator, null, null)]
        [InlineData("btnClearLog", LogEntryType.ResetConsole, "", null)]
        public void ButtonWritesItsEntry(string button, LogEntryType type, string title, string data)
        {
            LogEntry[] entries = Run(f => Click(f, button));
            LogEntry e = entries[entries.Length - 1];
            Assert.Equal(button == "btnLogArray" ? 2 : 1, entries.Length);
            Assert.Equal(type, e.Type);
            if (title != null) Assert.Equal(title, e.Title);
            if (data != null) Assert.Equal(data, e.data.ToString());
        }

        [Fact]
        public void FloatIsLoggedOnlyWhenItsTextParses()
        {
            LogEntry[] entries = Run(f =>
            {
                Get<TextBox>(f, "txtFloatVar").Text = "fast";
                Click(f, "btnLogFloat");
                Get<TextBox>(f, "txtFloatVar").Text = "1.5";
                Click(f, "btnLogFloat");
            });
            Assert.Single(entries);
            Assert.Equal("speed", entries[0].Title);
            Assert.Equal(1.5f, BitConverter.ToSingle(entries[0].data.ToBytes(), 0));
        }

        [Fact]
        public void TextFromTheChosenFile()
        {
            string file = Path.Combine(Path.GetTempPath(), "demo-text-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "line one");
            LogEntry[] entries = Run(f =>
            {
                // Posted now, this runs inside the open dialog's own loop: the path is typed into it and Open pressed.
                f.BeginInvoke(new Action(() =>
                {
                    Form dlg = Application.OpenForms[Application.OpenForms.Count - 1];
                    try { dlg.ActiveControl.Text = file; dlg.AcceptButton.PerformClick(); }
                    catch { dlg.Close(); }
                }));
                Click(f, "btnLogtextFromFile");
            });
            File.Delete(file);
            Assert.Equal(LogEntryType.Text, entries[0].Type);
            Assert.Equal(file, entries[0].Title);
            Assert.Equal("line one", entries[0].data.ToString());
        }

        [Fact]
        public void ClientHandlingUsesTheNamedSessionAtTheSessionDefaultLevel()
        {
            LogEntry[] entries = Run(f =>
            {
                Get<ComboBox>(f, "cmbSessionDefaultLevel").SelectedItem = LogEntryLevel.Warning;
                Get<TextBox>(f, "txtClientName").Text = "Client #2";
                Click(f, "btnSimulateClientHandling");
            });
            Assert.Equal(33, entries.Length);
            Assert.All(entries, e => { Assert.Equal("Client #2", e.SessionName); Assert.Equal(LogEntryLevel.Warning, e.Level); });
            Assert.Equal(LogEntryType.EnterMethod, entries[0].Type);
            Assert.Equal(LogEntryType.LeaveMethod, entries[32].Type);
            Assert.Equal("AcceptClient", entries[32].Title);
        }

        [Fact]
        public void EnabledAndLevelControlsGateEntries()
        {
            LogEntry[] entries = Run(f =>
            {
                Get<CheckBox>(f, "chkLoggerEnabled").Checked = false;
                Click(f, "btnLogMessage");
                Get<CheckBox>(f, "chkLoggerEnabled").Checked = true;
                Get<ComboBox>(f, "cmbLoggerLevel").SelectedItem = LogEntryLevel.Warning;
                Click(f, "btnLogMessage");
                Get<ComboBox>(f, "cmbSessionDefaultLevel").SelectedItem = LogEntryLevel.Warning;
                Click(f, "btnLogMessage");
            });
            Assert.Single(entries);
            Assert.Equal(LogEntryLevel.Warning, entries[0].Level);
        }

        [Fact]
        public void LoggingErrorsAreListedAndCleared()
        {
            Run(f =>
            {
                StreamLogTarget broken = new StreamLogTarget();
                broken.Stream = new MemoryStream(new byte[0], false);
                Get<Logger>(f, "log").Targets.Add(broken);
                Click(f, "btnLogMessage");
                Application.DoEvents();
                ListBox errors = Get<ListBox>(f, "lstErrors");
                Assert.Contains(errors.Items.Cast<object>(), x => x.ToString().Contains("Stream does not support writing"));
                Click(f, "btnClearErrors");
                Assert.Empty(errors.Items);
            });
        }
    }
}
