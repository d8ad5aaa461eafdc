using System.Runtime.Serialization;

namespace Intuit.Analytics.Client.Internal.BusinessObjects
{
    /// <summary>
    /// The collecting server, sent as the application's "server"; nothing in this assembly sets any
    /// of its values, so it goes out as an empty object.
    /// </summary>
    [DataContract]
    public class Server
    {
        private static readonly Server instance = new Server();

        public static Server Instance()
        {
            return instance;
        }
    }
}
