using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Intuit.Analytics.Client.Internal.BusinessObjects
{
    /// <summary>
    /// One analytics event, stored as JSON in EventTable and sent in Data.events.
    /// </summary>
    [DataContract]
    public class Event
    {
        [DataMember]
        public string event_name { get; set; }

        [DataMember]
        public Dictionary<string, string> properties { get; set; }
    }
}
