using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace Intuit.Dalvevik.ServiceBusWindows.Tests
{
    public class RemoteRequestHandlerTests : IDisposable
    {
        private readonly HttpListener _server = new HttpListener();
        private readonly string _url;

        /// <summary>
        /// A server on this machine that answers with the method, path, X-Test header and body it got.
        /// </summary>
        public RemoteRequestHandlerTests()
        {
            // Port 0 lets the OS choose a free port. The probe is stopped so HttpListener can bind
            // that port instead.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _server.Prefixes.Add(_url + "/");
            _server.Start();
            // Background loop handling one request at a time. GetContext blocks until a request
            // arrives.
            Task.Run(() =>
            {
                while (_server.IsListening)
                {
                    HttpListenerContext context = _server.GetContext();
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    using (var writer = new StreamWriter(context.Response.OutputStream))
                    {
                        // Reply format. A missing X-Test header or an empty body leaves an empty
                        // field, hence the trailing space in "GET /forms 1 ".
                        writer.Write(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + context.Request.Headers["X-Test"] + " " + body);
                    }
                }
            });
            // The base address has no trailing slash.
            ServiceBus.RegisterEndPoint("remote://api", new RemoteRequestHandler(_url));
        }

        public void Dispose()
        {
            ServiceBus.UnregisterEndPoint("remote://api");
            _server.Close();
        }

        [Fact]
        public void GetAndPostAreForwardedToTheServer()
        {
            // The JSON headers become request headers, so the server echoes X-Test as 1.
            string headers = "{\"X-Test\":\"1\",\"Accept\":\"text/plain\"}";
            // For GET the resource is used as the path.
            Assert.Equal("GET /forms 1 ", ServiceBus.SyncGet("remote://api", headers, "/forms"));
            // For POST the resource is JSON whose path field gives the path. "forms" here and
            // "/forms" below both reach /forms.
            Assert.Equal("POST /forms 1 body", ServiceBus.SyncPost("remote://api", headers, "{\"path\":\"forms\"}", "body"));
            Assert.Equal("GET /forms 1 ", Bus.Await(id => ServiceBus.AsyncGet("remote://api", headers, "/forms", id)));
            Assert.Equal("POST /forms 1 body", Bus.Await(id => ServiceBus.AsyncPost("remote://api", headers, "{\"path\":\"/forms\"}", "body", id)));
        }

        [Fact]
        public void AnEndpointWithoutSchemeGetsOneSlashBeforeThePath()
        {
            ServiceBus.RegisterEndPoint("remote://bare", new RemoteRequestHandler(_url.Substring("http://".Length)));
            try
            {
                // No X-Test header is sent, so two spaces separate the path from the empty body.
                Assert.Equal("GET /forms  ", ServiceBus.SyncGet("remote://bare", "{}", "/forms"));
                Assert.Equal("POST /forms  body", ServiceBus.SyncPost("remote://bare", "{}", "{\"path\":\"forms\"}", "body"));
            }
            finally
            {
                ServiceBus.UnregisterEndPoint("remote://bare");
            }
        }

        [Fact]
        public void FailedRequestsAnswerAnEmptyObject()
        {
            // A POST whose resource JSON has a file field but no path field gets "{}" rather than
            // the server's echo.
            Assert.Equal("{}", ServiceBus.SyncPost("remote://api", "{}", "{\"file\":\"forms\"}", "body"));
            // Once the listener is stopped nothing answers, and the GET also yields "{}".
            _server.Stop();
            Assert.Equal("{}", ServiceBus.SyncGet("remote://api", "{}", "/forms"));
        }
    }
}
