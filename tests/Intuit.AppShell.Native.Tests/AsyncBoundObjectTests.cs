/*
 * Tests that AsyncBoundObject.messageNative sends a message, given as an ExpandoObject, to the
 * INativeInteractionDelegate handler that matches its "category". Host records in Called which
 * handler ran and keeps the argument that handler received. Expando builds the nested messages.
 * Only the data handler returns a value, and messageNative hands that value back to the caller.
 */
using System.Collections.Generic;
using System.Dynamic;
using Intuit.AppShell.Native.ResponseModel;
using Intuit.AppShell.Native.WindowsAppShell;
using Xunit;

namespace Intuit.AppShell.Native.Tests
{
    public class AsyncBoundObjectTests
    {
        /// <summary>
        /// Handlers that take a SandBoxResponse keep it in Response, and those that take a
        /// dictionary keep it in Message; each one sets Called to its own tag.
        /// </summary>
        class Host : INativeInteractionDelegate
        {
            public string Called;
            public SandBoxResponse Response;
            public Dictionary<string, object> Message;
            public void analyticsEventHandler(SandBoxResponse response) { Called = "analytics"; Response = response; }
            public void displayShellEventHandler(Dictionary<string, object> message) { Called = "ui"; Message = message; }
            public void logEventHandler(SandBoxResponse response) { Called = "logging"; Response = response; }
            public void webShellEventHandler(SandBoxResponse response) { Called = "webShellEvent"; Response = response; }
            public void widgetEventHandler(Dictionary<string, object> message) { Called = "widgetEvent"; Message = message; }
            public void showHelpTopicEventHandler(Dictionary<string, object> message) { Called = "help"; Message = message; }
            public void doActionEventHandler(SandBoxResponse response) { Called = "actions"; Response = response; }
            public string dataEventHandler(SandBoxResponse response)
            {
                Called = "data";
                Response = response;
                // Joining dataList with commas lets the test see which values messageNative took
                // from the payload.
                return string.Join(",", ((Data)response.payload).dataList);
            }
            public void navigationEventHandler(Dictionary<string, object> message) { Called = "navigation"; Message = message; }
            public void defaultHandler(Dictionary<string, object> message) { Called = "default"; Message = message; }
        }

        /// <summary>
        /// Entries are set through the IDictionary view of ExpandoObject; a later entry with the
        /// same key overwrites an earlier one.
        /// </summary>
        static ExpandoObject Expando(params (string Key, object Value)[] entries)
        {
            var expando = new ExpandoObject();
            var dictionary = (IDictionary<string, object>)expando;
            foreach (var entry in entries)
            {
                dictionary[entry.Key] = entry.Value;
            }
            return expando;
        }

        [Fact]
        public void DataMessageReturnsTheHostsAnswer()
        {
            var host = new Host();
            // Each item in "data" has one key. The expected answer "1040,2019" means dataList
            // holds the values in list order, with the number 2019 shown as "2019".
            var message = Expando(("category", "data"), ("command", "getValues"),
                ("payload", Expando(("data", new List<object> { Expando(("first", "1040")), Expando(("second", 2019)) }))));

            string answer = new AsyncBoundObject(host).messageNative(message);

            Assert.Equal("1040,2019", answer);
            Assert.Equal("data", host.Called);
            Assert.Equal("getValues", host.Response.command);
        }

        [Fact]
        public void MessagesAreRoutedByCategory()
        {
            var host = new Host();
            var bound = new AsyncBoundObject(host);

            // Logging returns null. Its payload is expected to become a Logging object with level
            // 3 and message "started", and the extra "unknown" key must not make the call fail.
            Assert.Null(bound.messageNative(Expando(("category", "logging"),
                ("payload", Expando(("level", 3), ("message", "started"), ("unknown", "skipped"))))));
            Assert.Equal("logging", host.Called);
            var logging = (Logging)host.Response.payload;
            Assert.Equal(3, logging.level);
            Assert.Equal("started", logging.message);

            bound.messageNative(Expando(("category", "widgetEvent"), ("payload", Expando(("id", "w1")))));
            Assert.Equal("widgetEvent", host.Called);
            // The widget handler gets the message as a dictionary whose "payload" is a Dictionary
            // as well, not the ExpandoObject.
            Assert.Equal("w1", ((Dictionary<string, object>)host.Message["payload"])["id"]);

            // A category that no handler matches goes to defaultHandler, and a null message
            // returns null.
            bound.messageNative(Expando(("category", "somethingElse")));
            Assert.Equal("default", host.Called);
            Assert.Null(bound.messageNative(null));
        }
    }
}
