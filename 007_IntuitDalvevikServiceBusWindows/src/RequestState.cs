/*
 * Pairs an HTTP request with the id of the response handler meant to receive its result.
 */
using System.Net;

namespace Intuit.Dalvevik.ServiceBusWindows
{
    class RequestState
    {
        public string ResponseHandler { get; set; }
        public HttpWebRequest Request { get; set; }
    }
}
