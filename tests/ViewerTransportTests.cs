extern alias viewer;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using viewer::App;
using Xunit;

namespace Tests
{
    using static ViewerTests;

    // Entries reaching the viewer: TCP hosts, the local pipe, log files, through its TraceListener.
    public class ViewerTransportTests
    {
        // Runs the form's message loop (entries arrive by BeginInvoke, so the tests give the form
        // the handle it has when shown) and its idle refresh until the active view shows the
        // titles, or tries * 20 ms pass; returns the titles shown.
        static List<string> Shown(MainForm form, int count, int tries = 500)
        {
            var titles = new List<string>();
            for (int i = 0; i < tries && titles.Count < count; i++)
            {
                Thread.Sleep(20);
                Application.DoEvents();
                Call(form, "OnIdle", null, EventArgs.Empty);
                titles = form.activeTab.logTree.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Select(n => n.GetValue(1).ToString()).ToList();
            }
            return titles;
        }

        static bool Free(int port)
        {
            try
            {
                var l = new TcpListener(IPAddress.Any, port);
                l.Start();
                l.Stop();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        // Connects to a port of the viewer's on 127.0.0.1, once its thread listens.
        static TcpClient Connect(int port)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    return new TcpClient("127.0.0.1", port) { ReceiveTimeout = 10000 };
                }
                catch (SocketException) when (i < 100)
                {
                    Thread.Sleep(50);
                }
            }
        }

        // Sends the request (split: in two halves, 100 ms apart) and reads the answer.
        static string Policy(string request, bool split = false)
        {
            using (TcpClient client = Connect(943))
            {
                int half = split ? request.Length / 2 : 0;
                client.GetStream().Write(System.Text.Encoding.UTF8.GetBytes(request), 0, half);
                Thread.Sleep(split ? 100 : 0);
                client.GetStream().Write(System.Text.Encoding.UTF8.GetBytes(request), half, request.Length - half);
                return new StreamReader(client.GetStream()).ReadToEnd();
            }
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // Sends one entry through the library's TcpLogTarget to the viewer's host port on 127.0.0.1.
        static void FromTheLibrary(int port, string title)
        {
            var library = new LogicNP.CryptoLogger.Logger();
            library.Targets.Clear();
            library.Targets.Add(new LogicNP.CryptoLogger.TcpLogTarget { HostName = "127.0.0.1", Port = port });
            library.MainSession.LogMessage(LogicNP.CryptoLogger.LogEntryLevel.Error, title);
            library.Dispose();
        }

        [Fact]
        public void HostEntriesFromTheLibraryAndTheViewerShow()
        {
            MainForm form = ViewerTests.Open();
            try
            {
                IntPtr handle = form.Handle;
                form.project.Hosts = "127.0.0.1";
                form.project.Port = FreePort();
                bool policyPortFree = Free(943);
                Click(form.autoPreviewItem);
                Connect(form.project.Port).Close();

                FromTheLibrary(form.project.Port, "from the library");

                var manager = new LogManager();
                manager.Appenders.Clear();
                manager.Appenders.Add(new NetworkChannel { Key = "127.0.0.1", Value = form.project.Port });
                new CryptoLoggerTraceListener(manager).WriteLine("from the viewer");
                manager.Dispose();

                // With port 943 taken the policy server's error is shown: it is closed.
                using (Answer(new Queue<Action<Form>>(new Action<Form>[] { d => d.DialogResult = DialogResult.OK })))
                    Assert.Equal(new[] { "from the library", "from the viewer" }, Shown(form, 2).OrderBy(t => t));

                // The policy server (IPAddress.Any:943 in the code), started with the hosts, answers
                // its request (a table string); turning the hosts off ends a client yet to send one.
                if (policyPortFree)
                    using (TcpClient waiting = Connect(943))
                    {
                        Assert.Equal(ImageResources.clientaccesspolicy, Policy(StringTable.ReadString(24715)));
                        Assert.Equal(ImageResources.clientaccesspolicy, Policy(StringTable.ReadString(24715), true));
                        Assert.Equal("", Policy(StringTable.ReadString(24715).ToUpper().Replace('S', 'x')));
                        Click(form.autoPreviewItem);
                        Assert.Equal(-1, waiting.GetStream().ReadByte());
                    }
            }
            finally
            {
                ViewerTests.Close(form);
            }
        }

        [Fact]
        public void HostsTurnedOffAsAClientConnectsKeepTheViewerRunning()
        {
            MainForm form = ViewerTests.Open();
            try
            {
                IntPtr handle = form.Handle;
                form.project.Hosts = "127.0.0.1";
                form.project.Port = FreePort();
                for (int i = 0; i < 40; i++)
                {
                    Click(form.autoPreviewItem);
                    Connect(form.project.Port).Close();
                    Thread.Sleep(i % 8);
                    Click(form.autoPreviewItem);
                }
                Click(form.autoPreviewItem);
                FromTheLibrary(form.project.Port, "after");
                Assert.Equal(new[] { "after" }, Shown(form, 1));

                // The test host outlives a session thread's unhandled exception, so the session whose
                // accept ends after the listener is cleared is also run here: it ends like any other.
                var options = new HostOptions { HostName = "127.0.0.1", Port = FreePort() };
                ContentReader session = options.CreateReader();
                IAsyncResult accepted = session.Open();
                using (Connect(options.Port))
                {
                    accepted.AsyncWaitHandle.WaitOne();
                    options.StopListening();
                    new HostConnection(form, options).HandleSession(session);
                }

                // A start that fails on a port in use is tried again once the port is free.
                var busy = new TcpListener(IPAddress.Loopback, options.Port);
                busy.Start();
                Assert.Throws<SocketException>(() => options.CreateReader());
                busy.Stop();
                accepted = options.CreateReader().Open();
                using (Connect(options.Port))
                    Assert.True(accepted.AsyncWaitHandle.WaitOne(10000));
                options.StopListening();
            }
            finally
            {
                ViewerTests.Close(form);
            }
        }

        [Fact]
        public void PipeEntriesShow()
        {
            MainForm form = ViewerTests.Open();
            try
            {
                IntPtr handle = form.Handle;
                // The settings menu shows the pipe served (CreateDocument started it); off, then on again.
                Call(form, "UpdateItemStates", null, EventArgs.Empty);
                Click(form.liveRefreshItem);
                Click(form.liveRefreshItem);
                List<string> shown = new List<string>();
                // The client finds no pipe until the server's thread has made one, so it tries again.
                for (int i = 0; i < 40 && shown.Count == 0; i++)
                {
                    var manager = new LogManager();
                    new CryptoLoggerTraceListener(manager).WriteLine("over the pipe");
                    manager.Dispose();
                    shown = Shown(form, 1, 25);
                }
                Assert.Equal(new[] { "over the pipe" }, shown);
                Click(form.liveRefreshItem);
                Assert.False(new StorageItem().OnInitialize(), "the pipe is still served when turned off");
            }
            finally
            {
                ViewerTests.Close(form);
            }
        }

        // Answers the dialogs the form shows, in turn, from a timer that runs in their modal loops.
        internal static System.Windows.Forms.Timer Answer(Queue<Action<Form>> answers)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            Form answered = null;
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f != answered);
                if (dialog != null && answers.Count > 0)
                {
                    answered = dialog;
                    answers.Dequeue()(dialog);
                }
            };
            timer.Start();
            return timer;
        }

        static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        static void Choose(Form dialog, string[] files)
        {
            All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = string.Join(" ", files.Select(f => "\"" + f + "\""));
            dialog.AcceptButton.PerformClick();
        }

        static void Type(Form dialog, string text)
        {
            Assert.IsType<InputDialog>(dialog);
            dialog.Controls.OfType<TextBox>().Single().Text = text;
            dialog.DialogResult = DialogResult.OK;
        }

        [Fact]
        public void LogFilesOpenAndAnEncryptedOneAsksItsPassword()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "viewer-files-" + Guid.NewGuid().ToString("N"))).FullName;
            MainForm form = ViewerTests.Open();
            try
            {
                IntPtr handle = form.Handle;
                var library = new LogicNP.CryptoLogger.Logger();
                library.Targets.Clear();
                var file = new LogicNP.CryptoLogger.FileLogTarget();
                file.BaseFileName = Path.Combine(dir, "a-library.log");
                library.Targets.Add(file);
                library.MainSession.LogMessage(LogicNP.CryptoLogger.LogEntryLevel.Error, "from the library");
                library.Dispose();

                var manager = new LogManager();
                manager.Appenders.Clear();
                RollingFileListener plain = new RollingFileListener(), secret = new RollingFileListener();
                plain.SetFileName(Path.Combine(dir, "b-plain.log"));
                secret.SetFileName(Path.Combine(dir, "c-secret.log"));
                secret.SetTag("pw");
                manager.Appenders.Add(plain);
                manager.Appenders.Add(secret);
                new CryptoLoggerTraceListener(manager).WriteLine("in a file");
                manager.Dispose();

                FileSource.CachedPassword = null;
                var answers = new Queue<Action<Form>>(new Action<Form>[] {
                    d => Choose(d, Directory.GetFiles(dir)),
                    d => Type(d, "wrong"),
                    d => d.DialogResult = DialogResult.Yes,    // the wrong password: try again
                    d => Type(d, "pw") });
                using (Answer(answers))
                    Click(form, "openLogFilesItem");   // File > Open (Ctrl+O)
                Assert.Empty(answers);
                Assert.Equal(new[] { "from the library", "in a file", "in a file" }, Shown(form, 3));
                // Each file is closed once it is read.
                foreach (string read in Directory.GetFiles(dir))
                    new FileStream(read, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
            }
            finally
            {
                ViewerTests.Close(form);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TraceOutputReachesTheStreamAppender()
        {
            var manager = new LogManager();
            manager.Appenders.Clear();
            var ms = new MemoryStream();
            var stream = new ResourceEntry();
            stream.SetInnerStream(ms);
            stream.SetMode(ToggleOption.Enabled);
            stream.LayoutPattern = "%" + StringTable.ReadString(52) + "% %" + StringTable.ReadString(63) + "%";
            manager.Appenders.Add(stream);
            var listener = new CryptoLoggerTraceListener(manager);
            Trace.Listeners.Add(listener);
            try
            {
                Trace.Indent();
                Trace.WriteLine("traced");
                Trace.Fail("failed");
            }
            finally
            {
                Trace.Unindent();
                Trace.Listeners.Remove(listener);
            }
            var ended = new Thread(() => { });
            ended.Start();
            ended.Join();
            manager.DefaultLogger.LogThread(viewer::LogicNP.CryptoLogger.LogEntryLevel.Warning, "ended", ended);
            var written = new List<LogEntry>();
            manager.EntryWritten += written.Add;
            manager.DefaultLogger.LogSystemInfo(viewer::LogicNP.CryptoLogger.LogEntryLevel.Error);
            manager.DefaultLogger.LogBufferStream(viewer::LogicNP.CryptoLogger.LogEntryLevel.Error, "rest", new LoggerTests.TrickleStream(new byte[] { 4, 3, 2 }) { Position = 1 });
            manager.Dispose();
            Assert.Equal(new[] { "    traced Debug", "    failed Error", "ended Warning", "Operating System Error", "rest Error" }, new StreamReader(new MemoryStream(ms.ToArray())).ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            // The working set is the process's memory in bytes; a stream is read in full from its position.
            Assert.Matches("Working Set" + LogHelper.EscapeSource + "[0-9]+" + LogHelper.EscapeSource, System.Text.Encoding.UTF8.GetString(written[0].logEntryValue.ToBytes()));
            Assert.Equal(new byte[] { 3, 2 }, written[1].logEntryValue.ToBytes());
        }
    }
}
