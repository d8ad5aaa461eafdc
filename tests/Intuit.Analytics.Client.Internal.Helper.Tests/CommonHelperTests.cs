/*
 * Exercises the analytics helper in five areas. These are the description of this host as an
 * Application and its validation, event validation with errors sent to the logger, and JSON
 * conversion. They also cover the comparison of stored application data and the user agent text.
 * One test swaps the static Logger.AppLogger for a recording log, so it sets state that other code
 * shares.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using Intuit.Analytics.Client.Internal.BusinessObjects;
using Intuit.Analytics.Client.Internal.Database;
using Xunit;

namespace Intuit.Analytics.Client.Internal.Helper.Tests
{
    public class CommonHelperTests
    {
        /// <summary>
        /// Only error messages are kept, from both Error overloads, with the exception dropped;
        /// Info and Debug are discarded.
        /// </summary>
        class Log : ILog
        {
            public readonly List<string> Errors = new List<string>();
            public void Info(string message) { }
            public void Debug(string message) { }
            public void Error(string message) { Errors.Add(message); }
            public void Error(string message, Exception exception) { Errors.Add(message); }
        }

        [Fact]
        public void DescribesThisAssemblyOnThisHostAsAValidApplication()
        {
            // The culture is fixed first so that Locale can be compared with "en-US".
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            Application app = CommonHelper.GetApplication();

            // The expected name is the helper's assembly, not this test assembly.
            Assert.Equal("Intuit.Analytics.Client.Internal.Helper", app.AppName);
            Assert.Equal(typeof(CommonHelper).Assembly.GetName().Version.ToString(), app.AppVersion);
            Assert.Equal("en-US", app.Locale);
            Assert.True(CommonHelper.ValidateApplication(app));
        }

        [Fact]
        public void AnApplicationWithABlankFieldIsInvalid()
        {
            // Every field except Device is set, so the missing Device alone makes the first check
            // fail.
            var app = new Application { AppName = "Books", AppVersion = "1", DeviceId = "d", OS = "os", OSVersion = "1", Platform = "p", Locale = "en-US" };

            Assert.False(CommonHelper.ValidateApplication(app));
            app.Device = "pc";
            Assert.True(CommonHelper.ValidateApplication(app));
            // A null application gives false rather than throwing.
            Assert.False(CommonHelper.ValidateApplication(null));
        }

        [Fact]
        public void AnEventNeedsANameAndAPageViewItsPageName()
        {
            var log = new Log();
            // Setting the static logger makes the messages checked at the end reach this log.
            Logger.AppLogger = log;

            Assert.False(CommonHelper.ValidateEvent(null));
            Assert.False(CommonHelper.ValidateEvent(new Event { event_name = "" }));
            Assert.True(CommonHelper.ValidateEvent(new Event { event_name = "Click", properties = new Dictionary<string, string>() }));
            // A lowercase "pageview" with an empty dictionary is rejected because it lacks
            // page_name.
            Assert.False(CommonHelper.ValidateEvent(new Event { event_name = "pageview", properties = new Dictionary<string, string>() }));
            Assert.True(CommonHelper.ValidateEvent(new Event { event_name = "PageView", properties = new Dictionary<string, string> { { "page_name", "Home" } } }));
            // The test expects this event to pass, though its properties are null and hold no
            // page_name.
            Assert.True(CommonHelper.ValidateEvent(new Event { event_name = "PageView" }));
            // Each logged message carries the "Error message: " prefix.
            Assert.Contains("Error message: Event name is blank or null", log.Errors);
            Assert.Contains("Error message: page_name property is required", log.Errors);
        }

        [Fact]
        public void JsonRoundTripsAndBadJsonThrowsWithTheCause()
        {
            var evt = new Event { event_name = "Open", properties = new Dictionary<string, string> { { "page_name", "Home" } } };
            string json = CommonHelper.ObjectToJson(evt);

            Assert.Equal("Home", CommonHelper.JsonToObject<Event>(json).properties["page_name"]);
            // The JSON is cut short. Assert.Throws needs exactly Exception, not a subclass, with
            // the parser's failure kept as InnerException.
            Exception e = Assert.Throws<Exception>(() => CommonHelper.JsonToObject<Event>("{\"event_name\":"));
            Assert.NotNull(e.InnerException);
        }

        [Fact]
        public void StoredApplicationDataChangesOnlyWhenMoreThanCaseDiffers()
        {
            var app = new Application { AppName = "Books", AppVersion = "1" };
            // The row stores the same application's JSON in upper case.
            var row = new AppTable { JSONData = CommonHelper.ObjectToJson(app).ToUpperInvariant() };

            // False shows that the comparison ignores case. After the version changes, the data
            // differs by more than case and the result is true.
            Assert.False(CommonHelper.CheckIfAppDataHasChanged(row, app));
            app.AppVersion = "2";
            Assert.True(CommonHelper.CheckIfAppDataHasChanged(row, app));
        }

        [Fact]
        public void TheUserAgentNamesProductRuntimeAndHost()
        {
            // The expected host part is the display name with all whitespace removed.
            string os = Regex.Replace(EnvironmentInfo.Instance.WindowsDisplayName, @"\s+", "");

            string text = HttpUserAgent.Instance.Text;

            Assert.StartsWith("Intuit.Analytics.Client.Internal.Helper/" + typeof(HttpUserAgent).Assembly.GetName().Version + " ", text);
            // The user agent names the runtime version, then the host with its OS version, then
            // opens a parenthesis.
            Assert.Contains(" .Net/" + Environment.Version + " " + os + "/" + Environment.OSVersion.Version + " (", text);
            Assert.NotEmpty(EnvironmentInfo.Instance.ComputerVendor);
            Assert.NotEmpty(EnvironmentInfo.Instance.ComputerModelName);
        }
    }
}
