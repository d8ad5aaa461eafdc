using System;
using System.Net.Sockets;

namespace Intuit.Jalrato.Esd.Core.Specific.Net
{
    public interface IHttpClientFactory
    {
        HttpClientBase CreateHttpClient(string userAgent);
    }

    public class HttpClientFactory : IHttpClientFactory
    {
        public HttpClientBase CreateHttpClient(string userAgent)
        {
            return new HttpClientBase(userAgent);
        }
    }

    /// <summary>
    /// The client's HTTP connection to its servers, sending its own user agent.
    /// </summary>
    public class HttpClientBase
    {
        public HttpClientBase(string userAgent)
        {
            UserAgent = userAgent;
        }

        public string UserAgent { get; private set; }

        /// <summary>
        /// True when a TCP connection to the server of uri opens within timeoutMilliseconds.
        /// </summary>
        public bool CanConnect(Uri uri, int timeoutMilliseconds)
        {
            using (var client = new TcpClient())
            {
                try
                {
                    var connect = client.ConnectAsync(uri.Host, uri.Port);
                    return connect.Wait(timeoutMilliseconds) && client.Connected;
                }
                catch (AggregateException)
                {
                    return false;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }
    }
}
