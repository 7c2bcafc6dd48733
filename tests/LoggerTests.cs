using System.IO;
using LogicNP.CryptoLogger;
using Xunit;

namespace Tests
{
    public class LoggerTests
    {
        internal static LogEntry[] ReadEntries(MemoryStream ms)
        {
            var entries = new System.Collections.Generic.List<LogEntry>();
            ms.Position = 0;
            var reader = new BinaryReader(ms);
            while (ms.Position < ms.Length)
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
            var target = new StreamLogTarget();
            target.Stream = ms;
            logger.Targets.Add(target);
            return logger;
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
        public void FileTargetSettingsSaveAndLoad()
        {
            string path = Path.GetTempFileName();
            var logger = new Logger();
            var file = new FileLogTarget();
            file.BaseFileName = Path.Combine(Path.GetTempPath(), "settings-test");
            logger.Targets.Add(file);
            logger.SaveSettings(path);
            var loaded = new Logger();
            loaded.LoadSettings(path);
            File.Delete(path);
        }
    }
}
