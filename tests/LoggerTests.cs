using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using LogicNP.CryptoLogger;
using Xunit;

namespace Tests
{
    public class LoggerTests
    {
        internal static LogEntry[] ReadEntries(MemoryStream ms)
        {
            var entries = new List<LogEntry>();
            var reader = new BinaryReader(new MemoryStream(ms.ToArray()));
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                var entry = new LogEntry();
                entry.ReadBinary(reader);
                entries.Add(entry);
            }
            return entries.ToArray();
        }

        internal static Logger NewLogger(out MemoryStream ms)
        {
            var logger = new Logger();
            logger.Targets.Clear();
            ms = new MemoryStream();
            logger.Targets.Add(new StreamLogTarget { Stream = ms });
            return logger;
        }

        static string Types(LogEntry[] entries)
        {
            return string.Join(" ", entries.Select(e => e.Type));
        }

        [Fact]
        public void MessageAndIntReadBack()
        {
            MemoryStream ms;
            Logger logger = NewLogger(out ms);
            logger.MainSession.LogMessage(LogEntryLevel.Warning, "hello");
            logger.MainSession.LogInt("count", 42);

            LogEntry[] entries = ReadEntries(ms);
            Assert.Equal(2, entries.Length);
            Assert.Equal("hello", entries[0].Title);
            Assert.Equal(LogEntryLevel.Warning, entries[0].Level);
            Assert.Equal(LogEntryType.Message, entries[0].Type);
            Assert.Equal("count", entries[1].Title);
            Assert.Equal(LogEntryType.Int, entries[1].Type);
            Assert.Equal("42", entries[1].data.ToString());
        }

        [Fact]
        public void SessionsAndLevelsGateEntries()
        {
            MemoryStream ms;
            Logger logger = NewLogger(out ms);
            var written = new List<string>();
            logger.WriteLogEntry += le => written.Add(le.Title);
            Session worker = logger.GetSession("worker");
            Assert.Same(worker, logger["worker"]);
            worker.Level = LogEntryLevel.Warning;
            worker.LogNormal("dropped by the session level");
            worker.LogError("kept");
            logger.Level = LogEntryLevel.Fatal;
            worker.LogError("dropped by the logger level");
            logger.Level = LogEntryLevel.Debug;
            logger.Enabled = false;
            logger.MainSession.LogFatal("dropped while disabled");
            logger.Enabled = true;
            logger.MainSession.DefaultLevel = LogEntryLevel.Warning;
            logger.MainSession.LogMessage("default level {0}", 1);
            logger.FilterLogEntry += le => le.Title == "filtered";
            logger.MainSession.LogMessage("filtered");
            logger.RemoveSession(worker);
            Assert.NotSame(worker, logger.GetSession("worker"));

            Exception error = null;
            logger.Error += ex => error = ex;
            logger.RemoveSession(logger.MainSession);
            Assert.IsType<InvalidOperationException>(error);

            LogEntry[] entries = ReadEntries(ms);
            Assert.Equal(new[] { "kept", "default level 1" }, entries.Select(e => e.Title));
            Assert.Equal(new[] { "kept", "default level 1" }, written);
            Assert.Equal("worker", entries[0].SessionName);
            Assert.Equal(LogEntryLevel.Warning, entries[1].Level);
        }

        [Fact]
        public void TypedValuesReadBack()
        {
            MemoryStream ms;
            Logger logger = NewLogger(out ms);
            Session s = logger.MainSession;
            var when = new DateTime(2020, 5, 6, 7, 8, 9);
            s.LogUInt("uint", 1); s.LogShort("short", -2); s.LogUShort("ushort", 3); s.LogLong("long", -4);
            s.LogULong("ulong", 5); s.LogBool("bool", true); s.LogChar("char", 'x'); s.LogByte("byte", 7);
            s.LogDateTime("date", when); s.LogString("string", "text");

            LogEntry[] entries = ReadEntries(ms);
            Assert.Equal("UInt Short UShort Long ULong Bool Char Byte Datetime String", Types(entries));
            Assert.Equal(new[] { "1", "-2", "3", "-4", "5", "True", "x", "7", when.ToString(), "text" }, entries.Select(e => e.data.ToString()));
        }

        // Gives one byte per Read, as a pipe or network stream may.
        internal class TrickleStream : MemoryStream
        {
            public TrickleStream(byte[] bytes) : base(bytes) { }
            public override int Read(byte[] buffer, int offset, int count) { return base.Read(buffer, offset, Math.Min(count, 1)); }
        }

        [Fact]
        public void BuffersImagesAndTextFromValuesFilesAndStreams()
        {
            MemoryStream ms;
            Logger logger = NewLogger(out ms);
            Session s = logger.MainSession;
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 9, 8, 7 });
            s.LogBuffer("buffer", new byte[] { 1, 2 });
            s.LogBufferFromFile(file);
            s.LogBufferFromStream("stream", new MemoryStream(new byte[] { 5 }));
            s.LogBitmap("bitmap", new Bitmap(3, 2));
            s.LogIcon("icon", SystemIcons.Information);
            File.WriteAllText(file, "file text");
            s.LogTextFromFile("text", file);
            s.LogTextFromStream("stream text", new MemoryStream(System.Text.Encoding.UTF8.GetBytes("stream text")));
            File.Delete(file);
            // A stream giving one byte per Read, and a stream read on from its middle.
            s.LogBufferFromStream("trickle", new TrickleStream(new byte[] { 4, 3, 2 }));
            s.LogBufferFromStream("rest", new MemoryStream(new byte[] { 1, 2, 3 }) { Position = 1 });

            LogEntry[] entries = ReadEntries(ms);
            Assert.Equal("Buffer Buffer Buffer Bitmap Icon Text Text Buffer Buffer", Types(entries));
            Assert.Equal(new byte[] { 1, 2 }, entries[0].data.ToBytes());
            Assert.Equal(new byte[] { 9, 8, 7 }, entries[1].data.ToBytes());
            Assert.Equal(new byte[] { 4, 3, 2 }, entries[7].data.ToBytes());
            Assert.Equal(new byte[] { 2, 3 }, entries[8].data.ToBytes());
            using (var bitmap = new Bitmap(new MemoryStream(entries[3].data.ToBytes())))
                Assert.Equal(new Size(3, 2), bitmap.Size);
            Assert.Equal("file text", System.Text.Encoding.UTF8.GetString(entries[5].data.ToBytes()).TrimStart('\uFEFF'));
        }

        [Fact]
        public void CollectionsAndStructuredData()
        {
            MemoryStream ms;
            Logger logger = NewLogger(out ms);
            Session s = logger.MainSession;
            var table = new TableData(true, 2);
            table.AddRowEntry("a"); table.AddRowEntry("b"); table.EndRow();
            var properties = new PropertiesData();
            properties.StartCategory("cat"); properties.AddProperty("name", "value");
            var list = new ListData();
            list.AddItem("item");
            s.LogArray("array", 1, "two");
            s.LogCollection("collection", new ArrayList { 3 });
            s.LogEnumerable("enumerable", new List<int> { 4 });
            s.LogList("list", new[] { "five" });
            s.LogListData("listdata", list);
            s.LogHashTable("hashtable", new Hashtable { { "k", "v" } });
            s.LogDictionary("dictionary", new Dictionary<string, int> { { "six", 6 } });
            s.LogPropertiesData("properties", properties);
            s.LogTableData("table", table);
            s.LogObject("object", new Version(1, 2));

            LogEntry[] entries = ReadEntries(ms);
            Assert.Equal("List List List List List Properties Properties Properties Table Properties", Types(entries));
            string[] texts = entries.Select(e => System.Text.Encoding.UTF8.GetString(e.data.ToBytes())).ToArray();
            Assert.Contains("two", texts[0]);
            Assert.Contains("five", texts[3]);
            Assert.Contains("six", texts[6]);
            Assert.Contains("value", texts[7]);
            Assert.Contains("Major", texts[9]);
        }

        [Fact]
        public void InspectionAndChecks()
        {
            MemoryStream ms;
            Logger logger = NewLogger(out ms);
            Session s = logger.MainSession;
            s.LogSystemInformation();
            s.LogCurrentAppDomain();
            s.LogCurrentThread();
            s.LogCurrentStackTrace();
            s.LogException(new InvalidOperationException("boom"));
            s.LogAssert(true, "holds");
            s.LogAssert(false, "fails");
            s.LogAssigned(null, "nothing");
            s.LogConditional(false, "not logged");
            s.LogConditional(true, "logged");
            s.LogSeparator();
            s.ResetConsole();
            var ended = new System.Threading.Thread(() => { });
            ended.Start();
            ended.Join();
            s.LogThread("ended", ended);

            LogEntry[] entries = ReadEntries(ms);
            Assert.Equal("Properties Properties Properties Text Exception Assert Assigned Conditional Separator ResetConsole Properties", Types(entries));
            Assert.Equal("boom", entries[4].Title);
            Assert.Equal("fails", entries[5].Title);
            Assert.Equal("logged", entries[7].Title);
            Assert.Equal("ended", entries[10].Title);
        }

        [Fact]
        public void ScopesEnterAndLeave()
        {
            MemoryStream ms;
            Logger logger = NewLogger(out ms);
            Session s = logger.MainSession;
            using (s.EnterMethod(this, "Method"))
            using (s.EnterProcess("process"))
            using (s.EnterThread("thread"))
            using (s.ChangeLevel(LogEntryLevel.Error))
                s.LogWarning("below the changed level");
            s.LogWarning("level restored");

            LogEntry[] entries = ReadEntries(ms);
            Assert.Equal("EnterMethod EnterProcess EnterThread LeaveThread LeaveProcess LeaveMethod Message", Types(entries));
            Assert.Contains("Method", entries[0].Title);
            Assert.Equal(entries[0].Title, entries[5].Title);
        }
    }
}
