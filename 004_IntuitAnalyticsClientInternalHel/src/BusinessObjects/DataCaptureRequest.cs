using System.Runtime.Serialization;

namespace Intuit.Analytics.Client.Internal.BusinessObjects
{
    /// <summary>
    /// The upload request of one application: its sessions with their events.
    /// </summary>
    [DataContract]
    public class DataCaptureRequest
    {
        [DataMember]
        public string data_version { get; set; }

        [DataMember]
        public Application application { get; set; }

        [DataMember]
        public Data[] data { get; set; }
    }
}
