using System;
using System.Net;
using Intuit.Jalrato.Esd.Core.Specific.Net;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Why a check for updates could not reach the server: the HTTP status the server or proxy
    /// answered, and the proxy that the request went through.
    /// </summary>
    [Serializable]
    public class ConnectionFailedException : Exception
    {
        public ConnectionFailedException(Exception error, Uri server)
            : base(error.Message, error)
        {
            for (var inner = error; inner != null; inner = inner.InnerException)
            {
                var httpException = inner as HttpException;
                if (httpException != null && httpException.HttpStatusCode.HasValue)
                {
                    HttpStatusCode = httpException.HttpStatusCode;
                    break;
                }
            }
            if (server != null && WebRequest.DefaultWebProxy != null && !WebRequest.DefaultWebProxy.IsBypassed(server))
                ProxyUri = WebRequest.DefaultWebProxy.GetProxy(server);
        }

        public HttpStatusCode? HttpStatusCode { get; private set; }

        public Uri ProxyUri { get; private set; }

        public string ProxyAuthenticationRealm { get; private set; }
    }
}
