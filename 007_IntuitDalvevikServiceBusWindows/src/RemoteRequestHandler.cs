/*
 * Request handler that sends GET and POST requests over HTTP to one base endpoint with
 * HttpWebRequest. Headers arrive as a JSON object string and are copied onto the request. The body
 * is encoded with the chosen encoding, UTF-8 by default, and the response body is decoded the same
 * way. Any exception is written to Trace and turned into the string "{}", so the sync methods
 * always return text. The async variants run the sync call on the calling thread and then pass the
 * result to the response handler registered under the given id.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Intuit.Dalvevik.ServiceBusInterop;
using System.Collections.Generic;

namespace Intuit.Dalvevik.ServiceBusWindows
{
    public class RemoteRequestHandler : RequestHandlerBase
    {
        private Encoding encoding;
        private string urlEndpoint { get; set; }

        /// <summary>
        /// UTF-8 is used both to encode POST bodies and to decode every response.
        /// </summary>
        public RemoteRequestHandler(string urlEndpoint) : this(urlEndpoint, Encoding.UTF8)
        {
        }

        public RemoteRequestHandler(string urlEndpoint, Encoding encoding)
        {
            this.urlEndpoint = urlEndpoint;
            this.encoding = encoding;
        }

        public override string syncGET(string headers, string resource)
        {
            HttpWebRequest request = null;
            try
            {
                // The URL is the endpoint joined with the resource as ConstructUrl describes.
                request = (HttpWebRequest)WebRequest.Create(new Uri(ConstructUrl(urlEndpoint, resource)));
                request.Method = "GET";

                AddHeadersToRequest(request, headers);

                // GetResponse throws WebException for HTTP error statuses as well as network
                // errors, so both cases end in "{}".
                var httpResponse = (HttpWebResponse)request.GetResponse();
                StreamReader reader = new StreamReader((httpResponse).GetResponseStream(), encoding);
                string returnString = reader.ReadToEnd();
                reader.Close();
                return returnString;
            }
            catch (WebException e)
            {
                Trace.Write(e);
            }
            catch (Exception e)
            {
                Trace.Write(e);
            }
            // This line is reached only after an exception was caught; the caller then sees an
            // empty JSON object.
            return "{}";
        }

        public override string syncPOST(string headers, string resource, string content)
        {
            HttpWebRequest request = null;
            try
            {
                // For POST, the resource is a JSON object, and its "path" value becomes the URL
                // path instead of the resource string itself. For example, {"path":"items"} gives
                // "/items". A missing "path" key throws, which makes the method return "{}". A
                // resource that deserializes to null leaves the path empty.
                var requestJSON = JsonConvert.DeserializeObject<Dictionary<string, Object>>(resource);
                string path = "";
                if(requestJSON != null)
                {
                    path = requestJSON["path"].ToString();
                    if(!path.StartsWith("/"))
                    {
                        path = "/" + path;
                    }
                }
                request = (HttpWebRequest)WebRequest.Create(new Uri(ConstructUrl(urlEndpoint, path)));
                request.Method = "POST";

                AddHeadersToRequest(request, headers);

                // ContentLength is set from the encoded byte count and replaces any Content-Length
                // header applied above; it has to be set before the request stream is opened.
                byte[] byteArray = encoding.GetBytes(content);
                request.ContentLength = byteArray.Length;
                Stream dataStream = request.GetRequestStream();
                dataStream.Write(byteArray, 0, byteArray.Length);
                dataStream.Close();

                var httpResponse = (HttpWebResponse)request.GetResponse();
                StreamReader reader = new StreamReader((httpResponse).GetResponseStream(), encoding);
                string returnString = reader.ReadToEnd();
                reader.Close();
                return returnString;

            }
            catch (WebException e)
            {
                Trace.Write(e);
            }
            catch (Exception e)
            {
                Trace.Write(e);
            }
            return "{}";
        }

        public override void asyncGET(string headers, string resource, string responseHandler)
        {
            // This runs synchronously on the caller's thread, and the handler receives the
            // response only after the request finishes, with "{}" on failure.
            string response = syncGET(headers, resource);
            ManagedServiceBus.invokeResponseHandler(responseHandler, response);
        }

        public override void asyncPOST(string headers, string resource, string content, string responseHandler)
        {
            string response = syncPOST(headers, resource, content);
            ManagedServiceBus.invokeResponseHandler(responseHandler, response);
        }

        private string ConstructUrl(string uri, string resource)
        {
            string completeUri = uri + resource;
            if(!uri.ToLower().StartsWith("http"))
            {
                completeUri = @"http://" + uri + (resource != null && resource.StartsWith("/") ? "" : "/") + resource;
            }
            return completeUri;
        }

        /// <summary>
        /// Headers is a JSON object of names to values, and each value is sent as its ToString
        /// text. HttpWebRequest rejects Accept, Connection, Content-Length and Content-Type in its
        /// Headers collection, so those four are set through their properties and all other names
        /// go into Headers.
        /// </summary>
        private void AddHeadersToRequest(HttpWebRequest req, string headers)
        {
            Dictionary<string, Object> hdrs = JsonConvert.DeserializeObject<Dictionary<string, Object>>(headers);

            foreach (var key in hdrs.Keys)
            {
                switch (key)
                {
                    case "Accept":
                        req.Accept = hdrs[key].ToString();
                        break;
                    case "Connection":
                        req.Connection = hdrs[key].ToString();
                        break;
                    case "Content-Length":
                        var lengthOfString = hdrs[key].ToString();
                        // A non-numeric value throws FormatException, and the calling method turns
                        // that into "{}".
                        req.ContentLength = Int64.Parse(lengthOfString);
                        break;
                    case "Content-Type":
                        req.ContentType = hdrs[key].ToString();
                        break;
                    default:
                        req.Headers[key] = hdrs[key].ToString();
                        break;
                }
            }
        }

        public override void asyncDELETE(string headers, string resource, string responseHandler)
        {
            throw new NotImplementedException();
        }

        public override void asyncPUT(string headers, string resource, string content, string responseHandler)
        {
            throw new NotImplementedException();
        }

        public override string syncDELETE(string headers, string resource)
        {
            throw new NotImplementedException();
        }

        public override string syncPUT(string headers, string resource, string content)
        {
            throw new NotImplementedException();
        }
    }
}
