using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Logging;
using LogicNP.CryptoLogger;
using Xunit;

namespace Tests
{
    [Collection("Console")]
    public class OutputTests
    {
        sealed class ListTarget : LogTarget
        {
            internal List<string> Titles = new List<string>();
            internal int Opens;
            internal bool FailOpen;
            protected internal override bool Open() { Opens++; return !FailOpen; }
            public override void WriteLogEntry(LogEntry le) { Titles.Add(le.Title); }
        }

        sealed class ListTraceListener : TraceListener
        {
            internal List<string> Lines = new List<string>();
            public override void Write(string message) { }
            public override void WriteLine(string message) { }
            public override void WriteLine(string message, string category) { Lines.Add(category + ":" + message); }
        }

        static string Placeholder(int index, string argument)
        {
            return "%" + StringPool.ReadPooledString(index) + argument + "%";
        }

        [Fact]
        public void TextTargetsFormatEntriesWithTheirPattern()
        {
            var logger = new Logger("app");
            logger.Targets.Clear();
            var custom = new ListTarget();
            var text = new MemoryStream();
            var stream = new StreamLogTarget { Stream = text, OutputFormat = OutputFormat.Text };
            // %level,-8% %title,5%: the level padded on the right to 8, the title cut to 5.
            stream.TextPattern = "[" + Placeholder(63, ",-8") + "|" + Placeholder(52, ",5") + "|" + Placeholder(137, "") + "]";
            var console = new ConsoleLogTarget { TextPattern = Placeholder(52, "") + ";" };
            var trace = new TraceLogTarget { TextPattern = Placeholder(52, "") };
            var listener = new ListTraceListener();
            Trace.Listeners.Add(listener);
            var consoleOut = new StringWriter();
            TextWriter oldOut = Console.Out;
            Console.SetOut(consoleOut);
            logger.Targets.Add(custom);
            logger.Targets.Add(stream);
            logger.Targets.Add(console);
            logger.Targets.Add(trace);
            logger.Targets.Add(new DebugLogTarget());
            try
            {
                logger.MainSession.LogWarning("message");
                logger.MainSession.LogInt("answer", 42);
            }
            finally
            {
                Console.SetOut(oldOut);
                Trace.Listeners.Remove(listener);
            }

            Assert.Equal(new[] { "message", "answer" }, custom.Titles);
            Assert.Equal("[Warning |messa|]" + Environment.NewLine + "[Debug   |answe|42]" + Environment.NewLine, System.Text.Encoding.UTF8.GetString(text.ToArray()).TrimStart('\uFEFF'));
            Assert.Equal("message;answer;", consoleOut.ToString());
            Assert.Equal(new[] { "app:message", "app:answer" }, listener.Lines);
        }

        [Fact]
        public void PlaceHoldersExpandInNames()
        {
            var logger = new Logger("%who%-app");
            logger.Targets.Clear();
            var ms = new MemoryStream();
            logger.Targets.Add(new StreamLogTarget { Stream = ms });
            logger.AddPlaceHolder("%who%", "me");
            logger.AppName = logger.AppName;
            logger.MainSession.LogMessage("named");
            Assert.Equal("me-app", LoggerTests.ReadEntries(ms)[0].AppName);
        }

        [Fact]
        public void BufferHoldsEntriesUntilTheFlushLevel()
        {
            var logger = new Logger();
            logger.Targets.Clear();
            var target = new ListTarget { UseBuffer = true, BufferFlushLevel = LogEntryLevel.Error, BufferFlushMode = BufferFlushMode.OnLevelCrossed };
            logger.Targets.Add(target);
            logger.MainSession.LogNormal("held");
            Assert.Empty(target.Titles);
            logger.MainSession.LogError("flushes");
            Assert.Equal(new[] { "held", "flushes" }, target.Titles);
        }

        [Fact]
        public void AsyncTargetWritesOnItsOwnThreadAndFlushesOnClose()
        {
            var logger = new Logger();
            logger.Targets.Clear();
            var target = new ListTarget { Async = true };
            logger.Targets.Add(target);
            for (int i = 0; i < 100; i++)
                logger.MainSession.LogMessage("entry " + i);
            logger.Targets.Clear();
            Assert.Equal(100, target.Titles.Count);
            Assert.Equal("entry 99", target.Titles[99]);
        }

        [Fact]
        public void FailedOpenIsRetriedAfterTheReconnectInterval()
        {
            var logger = new Logger();
            logger.Targets.Clear();
            var target = new ListTarget { FailOpen = true, ReconnectInterval = 200 };
            logger.Targets.Add(target);
            logger.MainSession.LogMessage("lost");
            logger.MainSession.LogMessage("lost too, not retried yet");
            Assert.Equal(1, target.Opens);
            target.FailOpen = false;
            Thread.Sleep(300);
            logger.MainSession.LogMessage("after reconnect");
            Assert.Equal(2, target.Opens);
            Assert.Equal(new[] { "after reconnect" }, target.Titles);

            var never = new ListTarget { FailOpen = true, Reconnect = false };
            logger.Targets.Add(never);
            logger.MainSession.LogMessage("one");
            Thread.Sleep(10);
            logger.MainSession.LogMessage("two");
            Assert.Equal(1, never.Opens);
        }
    }
}
