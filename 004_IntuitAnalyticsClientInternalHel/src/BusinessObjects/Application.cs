using System.Runtime.Serialization;

namespace Intuit.Analytics.Client.Internal.BusinessObjects
{
    /// <summary>
    /// The application and host that send events; CommonHelper.GetApplication fills the shared
    /// instance, and its JSON is stored in AppTable and sent as "application" in the upload.
    /// </summary>
    [DataContract]
    public class Application
    {
        private static readonly Application instance = new Application();

        public static Application Instance()
        {
            return instance;
        }

        [DataMember(Name = "app_name")]
        public string AppName { get; set; }

        [DataMember(Name = "app_version")]
        public string AppVersion { get; set; }

        [DataMember(Name = "app_id")]
        public string AppId { get; set; }

        [DataMember(Name = "platform")]
        public string Platform { get; set; }

        [DataMember(Name = "locale")]
        public string Locale { get; set; }

        [DataMember(Name = "device")]
        public string Device { get; set; }

        [DataMember(Name = "device_id")]
        public string DeviceId { get; set; }

        [DataMember(Name = "os")]
        public string OS { get; set; }

        [DataMember(Name = "os_version")]
        public string OSVersion { get; set; }

        [DataMember(Name = "server")]
        public Server Server { get; set; }
    }
}
