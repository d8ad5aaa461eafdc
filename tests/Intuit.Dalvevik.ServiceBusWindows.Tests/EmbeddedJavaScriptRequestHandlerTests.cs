using System;
using System.IO;
using System.Linq;
using Intuit.Dalvevik.ServiceBusWindows.Exceptions;
using Microsoft.ClearScript;
using Xunit;

namespace Intuit.Dalvevik.ServiceBusWindows.Tests
{
    public class EmbeddedJavaScriptRequestHandlerTests : IDisposable
    {
        /// <summary>
        /// Every message the bus logs lands here, so a test can look for text the script wrote
        /// while it ran.
        /// </summary>
        private readonly CapturingLogger _log = new CapturingLogger();
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own handler and Dispose
        /// releases it.
        /// </summary>
        private readonly EmbeddedJavaScriptRequestHandler _service = new EmbeddedJavaScriptRequestHandler();

        public EmbeddedJavaScriptRequestHandlerTests()
        {
            // Timers run on the thread pool rather than on a UI thread's context.
            ServiceBus.IsMultiThreadAllowed = true;
            // The logger is bus-wide, and tests run one at a time, so only this test's messages
            // reach it.
            ServiceBus.SetLogger(_log);
            ServiceBus.RegisterEndPoint("test://echo", new EchoHandler());
        }

        public void Dispose()
        {
            // Unregisters first so the bus holds no entry for a handler that is about to be
            // disposed.
            ServiceBus.UnregisterEndPoint("js://svc");
            _service.Dispose();
        }

        private void Start()
        {
            // Init loads and runs the script under the name svc. That name is what error JSON
            // reports as source, just as a load failure reports "broken" below.
            _service.Init("svc", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "service.js"));
            // The config's name field comes back in GET replies.
            _service.StartEndPoint("js://svc", "{\"name\":\"tax\"}");
            // Registers only after the script has started, so no bus call reaches it earlier.
            ServiceBus.RegisterEndPoint("js://svc", _service);
        }

        [JavaScriptFact]
        public void AScriptServiceAnswersSyncCallsAndLogsToTheConsole()
        {
            Start();
            Assert.Contains("started js://svc", _log.Messages);
            // Worked: config {"name":"tax"} plus resource forms yields
            // {"name":"tax","resource":"forms"}.
            Assert.Equal("{\"name\":\"tax\",\"resource\":\"forms\"}", ServiceBus.SyncGet("js://svc", "{}", "forms"));
            Assert.Equal("relayed:GET {} body", ServiceBus.SyncPost("js://svc", "{}", "test://echo", "body"));
        }

        [JavaScriptFact]
        public void AScriptServiceAnswersAsyncCallsThroughItsTimers()
        {
            Start();
            // Bus.Await waits for the reply the script sends later through its timers, which run
            // because multi-threading was allowed in the constructor.
            Assert.Equal("later:forms", Bus.Await(id => ServiceBus.AsyncGet("js://svc", "{}", "forms", id)));
            // The async POST also relays a GET to the echo endpoint, with the content c as the
            // resource.
            Assert.Equal("posted:GET {} c", Bus.Await(id => ServiceBus.AsyncPost("js://svc", "{}", "test://echo", "c", id)));
        }

        [JavaScriptFact]
        public void ScriptErrorsBecomeErrorJsonAndFailureEvents()
        {
            ScriptExecuteFailedEventArgs executeFailure = null;
            ScriptLoadFailedEventArgs loadFailure = null;
            // The delegates are kept in locals so the finally block can detach exactly these
            // instances from the static events, which would otherwise keep firing into later
            // tests.
            ScriptExecuteFailedEventHandler onExecute = (s, a) => executeFailure = a;
            ScriptLoadFailedEventHandler onLoad = (s, a) => loadFailure = a;
            ServiceFailureEvents.ScriptExecuteFailed += onExecute;
            ServiceFailureEvents.ScriptLoadFailed += onLoad;
            try
            {
                Start();
                string reply = ServiceBus.SyncGet("js://svc", "{}", "fail");
                // Resource fail makes the script throw. The bus answers code 500 with the script's
                // error text as data and the handler name svc as source.
                Assert.StartsWith("{\"code\":500,\"content\":{\"status\":\"failed\",\"data\":\"Error: no such resource", reply);
                Assert.EndsWith("\"source\":\"svc\"}}", reply);
                // ScriptMethod names the handler method that failed.
                Assert.Equal("syncGET", executeFailure.ScriptMethod);
                Assert.Contains("no such resource", executeFailure.ScriptError);

                // A unique temp name keeps repeated runs from clashing.
                string broken = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".js");
                File.WriteAllText(broken, "var ServiceBusRequestHandler = {;");
                // Init throws because the script does not parse. loadFailure is only read after
                // the throw, so ScriptLoadFailed has been raised during Init.
                Assert.ThrowsAny<ScriptEngineException>(() => new EmbeddedJavaScriptRequestHandler().Init("broken", broken));
                File.Delete(broken);
                Assert.Equal("broken", loadFailure.ErrorSource);
                Assert.Contains("SyntaxError", loadFailure.ScriptError);
            }
            finally
            {
                // Runs even when an assert fails, so the handlers never outlive the test.
                ServiceFailureEvents.ScriptExecuteFailed -= onExecute;
                ServiceFailureEvents.ScriptLoadFailed -= onLoad;
            }
        }
    }
}
