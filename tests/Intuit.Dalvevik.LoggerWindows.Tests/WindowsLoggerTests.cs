/*
 * Tests WindowsLogger through the files it writes in the temporary folder: Intuit.Dalvevik.log for
 * the levels and Intuit.Dalvevik.Cloud.log for cloud entries. Each check writes a new Guid as its
 * message and finds that exact line with LogLine. The logger is a single shared instance, so
 * properties from Initialize and the consent setting stay in place between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Intuit.Dalvevik.LoggerWindows;
using Xunit;

namespace Intuit.Dalvevik.LoggerWindows.Tests
{
    public class WindowsLoggerTests
    {
        /// <summary>
        /// Returns the last line that contains the text, or null when the file or the line is
        /// missing; a null line makes the assertion that follows fail.
        /// </summary>
        private static string LogLine(string fileName, string text)
        {
            string path = Path.Combine(Path.GetTempPath(), fileName);
            return File.Exists(path) ? File.ReadAllLines(path).LastOrDefault(l => l.Contains(text)) : null;
        }

        [Fact]
        public void EachLevelIsWrittenWithItsNameTimeAndTheInitializedProperties()
        {
            ILogger logger = WindowsLogger.WindowsLoggerInstance;
            logger.Initialize(new Dictionary<string, string> { { LoggerConsts.PRODUCT_KEY, "Tax" }, { LoggerConsts.TAX_YEAR_KEY, "2019" } });
            var levels = new Dictionary<string, Action<object>>
            {
                { "INFO", logger.Info }, { "WARNING", logger.Warn }, { "CRITICAL", logger.Critical }, { "FATAL", logger.Fatal },
                { "DEBUG", logger.Debug }, { "VERBOSE", logger.Verbose }, { "ERROR", logger.Error },
            };
            foreach (var level in levels)
            {
                string message = Guid.NewGuid().ToString();
                level.Value(message);
                string line = LogLine("Intuit.Dalvevik.log", message);
                // The expected line is a time with milliseconds, the level name, the initialized
                // properties in brackets and then the message at the end, e.g. "... INFO
                // [..Product=Tax;..TaxYear=2019..] <guid>".
                Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} " + level.Key + @" \[.*Product=Tax;.*TaxYear=2019.*\] " + message + "$", line);
            }
        }

        [Fact]
        public void CloudEntriesAreJsonAndWrittenOnlyWithConsent()
        {
            string refused = Guid.NewGuid().ToString();
            WindowsLogger.WindowsLoggerInstance.SetConsent(false);
            LoggerUtil.CloudLoggingWarn("Refused", refused);
            // With consent off, no line with this text may reach the cloud log.
            Assert.Null(LogLine("Intuit.Dalvevik.Cloud.log", refused));

            string id = Guid.NewGuid().ToString();
            WindowsLogger.WindowsLoggerInstance.SetConsent(true);
            LoggerUtil.CloudLoggingFatal("Import", new Dictionary<string, string> { { "id", id } });
            // A cloud entry is logged at level CLOUD as JSON holding the tag, the level name and
            // the message dictionary.
            Assert.Matches(@" CLOUD \[.*\] \{""tag"":""Import"",""levelName"":""FATAL"",""message"":\{""id"":""" + id + @"""}}$",
                LogLine("Intuit.Dalvevik.Cloud.log", id));
        }

        [Fact]
        public void InitializeSwallowsAFailingPropertyAndSetsNoneAfterIt()
        {
            string key = "K" + Guid.NewGuid().ToString("N");
            // The null value for "Bad" must not make Initialize throw, and the key after it must
            // not be set; Initialize(null) must not throw either.
            WindowsLogger.WindowsLoggerInstance.Initialize(new Dictionary<string, string> { { "Bad", null }, { key, "v" } });
            WindowsLogger.WindowsLoggerInstance.Initialize(null);
            string message = Guid.NewGuid().ToString();
            WindowsLogger.WindowsLoggerInstance.Info(message);
            Assert.DoesNotContain(key, LogLine("Intuit.Dalvevik.log", message));
        }
    }
}
