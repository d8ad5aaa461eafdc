using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Analytics
{
    /// <summary>
    /// Events can be sent either as a name plus a string property map or as one event object. Both
    /// SendEvent overloads take forceSend.
    /// </summary>
    public interface IAnalyticsEventService
    {
        /// <summary>
        ///Enables event tracking if not already started 
        /// </summary>
        void StartEventTracking();

        /// <summary>
        ///Disables event tracking if not already stopped 
        /// </summary>
        void StopEventTracking();

        /// <summary>
        /// Sends an event to Analytics
        /// </summary>
        /// <param name="eventName">Name of the event</param>
        /// <param name="properties">Properties of the event</param>
        void SendEvent(string eventName, IDictionary<string, string> properties, bool forceSend);

        /// <summary>
        /// Sends a System Profile event to Analytics
        /// </summary>
        /// <param name="properties">Properties of the event</param>
        void SendSystemProfileEvent(IDictionary<string, string> properties);
        /// <summary>
        /// Sends an event to Analytics
        /// </summary>
        /// <param name="oEvent">The event object</param>
        void SendEvent(object oEvent, bool forceSend);
    }
}
