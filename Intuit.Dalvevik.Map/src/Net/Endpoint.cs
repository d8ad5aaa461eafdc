namespace Intuit.Dalvevik.Map.Net
{
    using System.IO;
    using System.Net;

    /// <summary>
    /// A web service address.
    /// </summary>
    public class Endpoint
    {
        public string Address { get; set; }
    }

    public static class EndpointBuilder
    {
        /// <summary>
        /// The endpoint whose address a configuration holds under the key (empty when it holds none).
        /// </summary>
        public static Endpoint EndpointFromConfigDefault(string configurationName, string key)
        {
            return new Endpoint { Address = ConfigManager.GetString(configurationName, key, string.Empty) };
        }
    }

    /// <summary>
    /// Reads a web service's answer.
    /// </summary>
    public interface IWebResponse
    {
        /// <summary>
        /// The body that the endpoint answers to a GET (or to an empty POST), null when the call fails.
        /// </summary>
        string GetResponse(Endpoint endpoint, bool post);
    }

    public class WebResponse : IWebResponse
    {
        public string GetResponse(Endpoint endpoint, bool post)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    return post ? client.UploadString(endpoint.Address, string.Empty) : client.DownloadString(endpoint.Address);
                }
            }
            catch (WebException e)
            {
                Logger.Instance().Error("No answer from " + endpoint.Address, e);
                return null;
            }
        }
    }
}
