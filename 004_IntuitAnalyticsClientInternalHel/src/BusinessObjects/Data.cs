using System.Runtime.Serialization;

namespace Intuit.Analytics.Client.Internal.BusinessObjects
{
    /// <summary>
    /// One session with its events in an upload request.
    /// </summary>
    [DataContract]
    public class Data
    {
        [DataMember]
        public SessionInternal session { get; set; }

        [DataMember]
        public Event[] events { get; set; }
    }
}
