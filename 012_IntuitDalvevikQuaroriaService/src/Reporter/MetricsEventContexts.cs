namespace Intuit.Dalvevik.Quaroria.Service.Reporter
{
    // Metrics event data named by IMetricsEventService and not held in this part.

    public class MetricsEventContext
    {
        public MetricsEventContext(string eventName)
        {
            this.EventName = eventName;
            this.EventDetails = new System.Collections.Generic.Dictionary<string, string>();
        }

        public string EventName { get; private set; }

        /// <summary>The event's properties by name.</summary>
        public System.Collections.Generic.IDictionary<string, string> EventDetails { get; private set; }
    }

    public class ImprovedMetricsEventContext
    {
    }
}
