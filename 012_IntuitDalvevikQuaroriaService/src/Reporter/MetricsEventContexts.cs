namespace Intuit.Dalvevik.Quaroria.Service.Reporter
{
    // Metrics event data named by IMetricsEventService and not held in this part.

    public class MetricsEventContext
    {
    }

    public class ImprovedMetricsEventContext
    {
    }
}
