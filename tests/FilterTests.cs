using System;
using System.IO;
using System.Linq;
using LogicNP.CryptoLogger;
using Xunit;

namespace Tests
{
    public class FilterTests
    {
        static LogEntry Entry(string title, LogEntryLevel level = LogEntryLevel.Normal)
        {
            return new LogEntry(title, level, LogEntryType.Message, LogEntryData.Default)
            {
                sessionName = "Session.Main", appName = "App", hostName = "Host", threadId = 7, processId = 9, timeStamp = new DateTime(2020, 1, 1)
            };
        }

        [Fact]
        public void MatchingFilterDropsAndInvertedFilterPasses()
        {
            MemoryStream ms;
            Logger logger = LoggerTests.NewLogger(out ms);
            logger.Filters.Add(new LevelFilter { From = LogEntryLevel.Debug, To = LogEntryLevel.Normal });
            logger.MainSession.LogNormal("dropped");
            logger.MainSession.LogError("passes");
            logger.Filters.Clear();
            logger.Filters.Add(new TitleFilter { Patterns = new[] { "keep*" }, PatternType = PatternType.WildCard, MatchMode = MatchMode.Invert });
            logger.MainSession.LogError("keep me");
            logger.MainSession.LogError("drop me");
            Assert.Equal(new[] { "passes", "keep me" }, LoggerTests.ReadEntries(ms).Select(e => e.Title));
        }

        [Fact]
        public void FiltersMatchTheirField()
        {
            LogEntry entry = Entry("Hello World", LogEntryLevel.Warning);
            Assert.True(new LevelFilter { From = LogEntryLevel.Warning, To = LogEntryLevel.Warning }.IsMatch(entry));
            Assert.False(new LevelFilter { From = LogEntryLevel.Error }.IsMatch(entry));
            var types = new TypeFilter();
            Assert.True(types.IsMatch(entry));
            types.Types.Remove(LogEntryType.Message);
            Assert.False(types.IsMatch(entry));
            Assert.True(new TimeStampFilter().IsMatch(entry));
            Assert.False(new TimeStampFilter { From = new DateTime(2021, 1, 1) }.IsMatch(entry));
            Assert.True(new ThreadIDFilter { ThreadIDs = new[] { 1, 7 } }.IsMatch(entry));
            Assert.False(new ProcessIDFilter { ProcessIDs = new[] { 1 } }.IsMatch(entry));
            Assert.True(new ProcessIDFilter { ProcessIDs = new[] { 9 } }.IsMatch(entry));

            Assert.True(new SessionFilter { Patterns = new[] { "main" } }.IsMatch(entry));
            Assert.False(new SessionFilter { IgnoreCase = false, Patterns = new[] { "main" } }.IsMatch(entry));
            Assert.True(new AppNameFilter { PatternType = PatternType.ExactMatch, Patterns = new[] { "app" } }.IsMatch(entry));
            Assert.False(new AppNameFilter { PatternType = PatternType.ExactMatch, Patterns = new[] { "ap" } }.IsMatch(entry));
            Assert.True(new HostNameFilter { PatternType = PatternType.WildCard, Patterns = new[] { "h?st" } }.IsMatch(entry));
            Assert.True(new TitleFilter { PatternType = PatternType.Regex, Patterns = new[] { "^Hello\\s" } }.IsMatch(entry));
            Assert.False(new TitleFilter { PatternType = PatternType.Regex, Patterns = new[] { "^World" } }.IsMatch(entry));

            var yes = new TitleFilter { Patterns = new[] { "Hello" } };
            var no = new TitleFilter { Patterns = new[] { "Bye" } };
            Assert.False(new AndFilter { Filter1 = yes, Filter2 = no }.IsMatch(entry));
            Assert.True(new AndFilter { Filter1 = yes, Filter2 = yes }.IsMatch(entry));
            Assert.True(new OrFilter { Filter1 = no, Filter2 = yes }.IsMatch(entry));
            Assert.False(new OrFilter { Filter1 = no, Filter2 = no }.IsMatch(entry));
            Assert.False(new OrFilter { Filter1 = yes }.IsMatch(entry));
        }
    }
}
