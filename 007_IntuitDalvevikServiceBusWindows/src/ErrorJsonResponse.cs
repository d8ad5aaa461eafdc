/*
 * Builds a JSON error reply with code 500, status "failed", and the given message and source.
 */
using Newtonsoft.Json;

namespace Intuit.Dalvevik.ServiceBusWindows
{
    public class ErrorJsonResponse
    {
        public int code { get; set; }
        public Content content { get; set; }

        public string BuildErrorJson(string source, string message)
        {
            code = 500;
            content = new Content();
            content.status = "failed";
            content.data = message;
            content.source = source;

            // Serializes this instance, so each call overwrites whatever code and content it held
            // before.
            return JsonConvert.SerializeObject(this);
        }
    }

    public class Content
    {
        public string status { get; set; }
        public string data { get; set; }
        public string source { get; set; }
    }
}
