using System;
using System.IO;
using System.Linq;
using System.Threading;
using LogicNP.CryptoLogger;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsRoundTripThroughAFile()
        {
            string path = Path.GetTempFileName();
            var logger = new Logger("saved-app");
            logger.Level = LogEntryLevel.Warning;
            logger.GetSession("worker").Level = LogEntryLevel.Error;
            logger.Targets.Add(new ConsoleLogTarget { WriteToError = true, TextPattern = "pattern", Async = true });
            logger.Targets.Add(new TcpLogTarget { HostName = "localhost", Port = 4567 });
            logger.Targets.Add(new FileLogTarget { BaseFileName = "saved.log", Password = "secret" });
            logger.Filters.Add(new LevelFilter { From = LogEntryLevel.Normal, To = LogEntryLevel.Error, MatchMode = MatchMode.Invert });
            logger.Filters.Add(new AndFilter { Filter1 = new ThreadIDFilter { ThreadIDs = new[] { 3, 4 } }, Filter2 = new TitleFilter { Patterns = new[] { "a", "b" } } });
            logger.Filters.Add(new AndFilter { Filter1 = new LevelFilter() });
            logger.Filters.Add(new OrFilter { Filter2 = new TitleFilter { Patterns = new[] { "c" } } });
            logger.SaveSettings(path);

            var loaded = new Logger();
            Exception error = null;
            loaded.Error += ex => error = ex;
            loaded.LoadSettings(path);
            File.Delete(path);

            Assert.Null(error);
            Assert.Equal("saved-app", loaded.AppName);
            Assert.Equal(LogEntryLevel.Warning, loaded.Level);
            Assert.Equal(LogEntryLevel.Error, loaded.GetSession("worker").Level);
            Assert.Equal(4, loaded.Targets.Count);
            Assert.IsType<PipeLogTarget>(loaded.Targets[0]);
            var console = Assert.IsType<ConsoleLogTarget>(loaded.Targets[1]);
            Assert.True(console.WriteToError);
            Assert.True(console.Async);
            Assert.Equal("pattern", console.TextPattern);
            var tcp = Assert.IsType<TcpLogTarget>(loaded.Targets[2]);
            Assert.Equal("localhost", tcp.HostName);
            Assert.Equal("4567", tcp.Port.ToString());
            var file = Assert.IsType<FileLogTarget>(loaded.Targets[3]);
            Assert.Equal("saved.log", file.BaseFileName);
            Assert.Equal("secret", file.Password);
            LogFilter[] filters = loaded.Filters.Cast<LogFilter>().ToArray();
            var level = Assert.IsType<LevelFilter>(filters[0]);
            Assert.Equal(LogEntryLevel.Normal, level.From);
            Assert.Equal(MatchMode.Invert, level.MatchMode);
            var and = Assert.IsType<AndFilter>(filters[1]);
            Assert.Equal(new[] { 3, 4 }, Assert.IsType<ThreadIDFilter>(and.Filter1).ThreadIDs);
            Assert.Equal(new[] { "a", "b" }, Assert.IsType<TitleFilter>(and.Filter2).Patterns);
            // An unset subfilter saves, loads back and clones as unset.
            and = Assert.IsType<AndFilter>(filters[2].Clone());
            Assert.IsType<LevelFilter>(and.Filter1);
            Assert.Null(and.Filter2);
            var or = Assert.IsType<OrFilter>(filters[3].Clone());
            Assert.Null(or.Filter1);
            Assert.Equal(new[] { "c" }, Assert.IsType<TitleFilter>(or.Filter2).Patterns);
        }

        [Fact]
        public void WatchedSettingsFileIsReloadedWhenItChanges()
        {
            string path = Path.GetTempFileName();
            var logger = new Logger("first");
            logger.SaveSettings(path);
            var watching = new Logger();
            watching.LoadSettings(path, 50);
            Assert.Equal("first", watching.AppName);

            logger.AppName = "second";
            Thread.Sleep(1100);
            logger.SaveSettings(path);
            for (int i = 0; i < 100 && watching.AppName != "second"; i++)
                Thread.Sleep(50);
            watching.Dispose();
            File.Delete(path);
            Assert.Equal("second", watching.AppName);
        }

        [Fact]
        public void BadSettingsFileRaisesLoadSettingsException()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<Logger><unclosed>");
            var logger = new Logger();
            Exception error = null;
            logger.Error += ex => error = ex;
            logger.LoadSettings(path, 10);
            File.Delete(path);
            var load = Assert.IsType<LoadSettingsException>(error);
            Assert.Equal(path, load.SettingsFile);
            Assert.Equal(10, load.SettingsFileWatchPeriod);
        }
    }
}
