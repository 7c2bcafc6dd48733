using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LogicNP.CryptoLogger;
using Logging;
using Xunit;

namespace Tests
{
    [Collection("Console")]
    public class TargetTests : IDisposable
    {
        readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "target-tests-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(Dir, true);
        }

        // The title placeholder of the text pattern, under its name in the string table.
        static readonly string TitlePattern = "%" + StringPool.ReadPooledString(52) + "%";

        static Logger NewLogger(LogTarget target, List<Exception> errors)
        {
            var logger = new Logger();
            logger.Targets.Clear();
            logger.Error += ex => { lock (errors) errors.Add(ex); };
            logger.Targets.Add(target);
            return logger;
        }

        FileLogTarget LogToFile(string name, Action<FileLogTarget> set, params string[] titles)
        {
            var file = new FileLogTarget();
            file.BaseFileName = Path.Combine(Dir, name);
            set(file);
            var errors = new List<Exception>();
            Logger logger = NewLogger(file, errors);
            logger.AddPlaceHolder("who", "bob");
            foreach (string title in titles)
                logger.MainSession.LogMessage(LogEntryLevel.Error, title);
            logger.Dispose();
            Assert.Empty(errors);
            return file;
        }

        static byte[] Md5(byte[] b)
        {
            using (MD5 md5 = MD5.Create())
                return md5.ComputeHash(b);
        }

        // Reads a binary log file as a reader does: marker, key digest (refusing a password whose
        // digest differs), version, then the entries, decrypted with MD5(password).
        static string[] ReadFile(string path, string password)
        {
            byte[] b = File.ReadAllBytes(path);
            byte[] key = password == null ? null : Md5(Encoding.UTF8.GetBytes(password));
            Assert.Equal(key == null ? FileLogTarget.PlainMarker : FileLogTarget.EncryptedMarker, new Guid(b.Take(16).ToArray()));
            int at = 16;
            if (key != null)
            {
                if (!Md5(key).SequenceEqual(b.Skip(16).Take(16)))
                    throw new CryptographicException("wrong password");
                at = 32;
            }
            Assert.Equal(1, BitConverter.ToInt32(b, at));
            var ms = new MemoryStream(b, at + 4, b.Length - at - 4);
            if (key != null)
            {
                var plain = new MemoryStream();
                using (Aes aes = Aes.Create())
                using (var cs = new CryptoStream(ms, aes.CreateDecryptor(key, new byte[16]), CryptoStreamMode.Read))
                    cs.CopyTo(plain);
                ms = plain;
            }
            return LoggerTests.ReadEntries(ms).Select(e => e.Title).ToArray();
        }

        [Fact]
        public void FileTargetWritesBinaryAndTextFiles()
        {
            FileLogTarget file = LogToFile("%who%.log", f => { }, "one");
            Assert.Equal(Path.Combine(Dir, "bob.log"), file.GetCurrentFileName());
            LogToFile("%who%.log", f => { }, "two");
            Assert.Equal(new[] { "one", "two" }, ReadFile(file.GetCurrentFileName(), null));
            LogToFile("%who%.log", f => f.Append = false, "three");
            Assert.Equal(new[] { "three" }, ReadFile(file.GetCurrentFileName(), null));

            file = LogToFile("text.txt", f => { f.OutputFormat = OutputFormat.Text; f.TextPattern = TitlePattern; }, "one", "two");
            Assert.Equal(new[] { "one", "two" }, File.ReadAllLines(file.GetCurrentFileName()));
        }

        [Fact]
        public void EncryptedFileReadsBackWithItsPasswordOnly()
        {
            FileLogTarget file = LogToFile("secret.log", f => f.Password = "pw", "one", "two");
            Assert.Equal(new[] { "one", "two" }, ReadFile(file.GetCurrentFileName(), "pw"));
            Assert.Throws<CryptographicException>(() => ReadFile(file.GetCurrentFileName(), "wrong"));
        }

        [Fact]
        public void RotationStartsTheNextFile()
        {
            var file = new FileLogTarget();
            file.BaseFileName = Path.Combine(Dir, "rotated.log");
            file.LogFileRotation = LogFileRotation.EveryMinute;
            var errors = new List<Exception>();
            Logger logger = NewLogger(file, errors);
            logger.MainSession.LogMessage(LogEntryLevel.Error, "one");
            string first = file.GetCurrentFileName();
            // As if the minute had passed; the names' time part (a table token as its format)
            // changes each second.
            file.CurrentRotationPeriod--;
            Thread.Sleep(1100);
            logger.MainSession.LogMessage(LogEntryLevel.Error, "two");
            logger.MainSession.LogMessage(LogEntryLevel.Error, "three");
            logger.Dispose();
            Assert.Empty(errors);
            Assert.NotEqual(first, file.GetCurrentFileName());
            Assert.Equal(new[] { "one", "two" }, ReadFile(first, null));
            Assert.Equal(new[] { "three" }, ReadFile(file.GetCurrentFileName(), null));
        }

        static TcpListener Listen(out TcpLogTarget target)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            target = new TcpLogTarget();
            target.HostName = "127.0.0.1";
            target.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            return listener;
        }

        static Thread Receive(TcpListener listener, MemoryStream ms)
        {
            var thread = new Thread(() => { using (TcpClient c = listener.AcceptTcpClient()) c.GetStream().CopyTo(ms); });
            thread.Start();
            return thread;
        }

        static void Dispose(Logger logger)
        {
            var thread = new Thread(logger.Dispose);
            thread.Start();
            Assert.True(thread.Join(10000), "Dispose hangs");
        }

        [Fact]
        public void TcpTargetsSendTheirEntryStreams()
        {
            TcpLogTarget first, second;
            TcpListener one = Listen(out first), two = Listen(out second);
            MemoryStream got1 = new MemoryStream(), got2 = new MemoryStream();
            Thread receive1 = Receive(one, got1), receive2 = Receive(two, got2);
            var errors = new List<Exception>();
            Logger logger = NewLogger(first, errors);
            logger.Targets.Add(second);
            string[] titles = Enumerable.Range(0, 2000).Select(i => "entry " + i).ToArray();
            foreach (string title in titles)
                logger.MainSession.LogMessage(LogEntryLevel.Error, title);
            Dispose(logger);
            Assert.True(receive1.Join(5000) && receive2.Join(5000));
            Assert.Empty(errors);
            Assert.Equal(titles, LoggerTests.ReadEntries(got1).Select(e => e.Title));
            Assert.Equal(titles, LoggerTests.ReadEntries(got2).Select(e => e.Title));
        }

        [Fact]
        public void TcpTargetReportsFailuresAndReconnects()
        {
            TcpLogTarget target;
            TcpListener listener = Listen(out target);
            target.ReconnectInterval = 0;
            var errors = new List<Exception>();
            Logger logger = NewLogger(target, errors);
            logger.MainSession.LogMessage(LogEntryLevel.Error, "one");
            using (Socket server = listener.AcceptSocket())
            {
                server.Receive(new byte[1]);
                server.LingerState = new LingerOption(true, 0);
            }
            var got = new MemoryStream();
            Thread receive = Receive(listener, got);
            logger.MainSession.LogMessage(LogEntryLevel.Error, "two");
            logger.MainSession.LogMessage(LogEntryLevel.Error, "three");
            Dispose(logger);
            Assert.True(receive.Join(5000));
            Assert.IsType<SocketException>(Assert.IsType<LogTargetException>(Assert.Single(errors)).InnerException);
            Assert.Equal(new[] { "three" }, LoggerTests.ReadEntries(got).Select(e => e.Title));

            errors.Clear();
            target = new TcpLogTarget();
            target.HostName = "nonexistent.invalid";
            logger = NewLogger(target, errors);
            logger.MainSession.LogMessage(LogEntryLevel.Error, "one");
            Dispose(logger);
            Assert.IsType<SocketException>(Assert.Single(errors));
        }

        [Fact]
        public void BrowserConsoleTargetWritesToTheConsole()
        {
            var console = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(console);
            try
            {
                var target = new BrowserConsoleLogTarget();
                target.TextPattern = TitlePattern;
                var errors = new List<Exception>();
                Logger logger = NewLogger(target, errors);
                logger.MainSession.LogMessage(LogEntryLevel.Error, "one");
                logger.MainSession.LogMessage(LogEntryLevel.Error, "two");
                var done = new ManualResetEvent(false);
                System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() => done.Set());
                Assert.True(done.WaitOne(5000));
                logger.Dispose();
                Assert.Empty(errors);
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.Equal("one" + Environment.NewLine + "two" + Environment.NewLine, console.ToString());
        }
    }
}
