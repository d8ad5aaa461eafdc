/*
 * Sends metrics events in two shapes, with a settable handler per shape and an on/off flag.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Reporter
{
    using System;
    using Analytics;

    /// <summary>
    /// An interface for Metrics commands
    /// </summary>
    public interface IMetricsEventService
    {
        void SendMetricsEvent(MetricsEventContext metricsEvent);

        void SendMetricsEvent(ImprovedMetricsEventContext metricsEvent);

        /// <summary>
        /// These are plain settable Action delegates, so any caller can replace them or set them to
        /// null.
        /// </summary>
        Action<MetricsEventContext> DefaultEventDetailsHandler { get; set; }
        Action<MetricsEventContext> DefaultTaxReturnEventDetailsHandler { get; set; }
        Action<ImprovedMetricsEventContext> ImprovedMetricsEventHandler { get; set; }
        /// <summary>
        /// Read-only, so the analytics instance cannot be swapped through this interface.
        /// </summary>
        IAnalyticsEventService AnalyticsInstance { get; }

        bool EnableService { get; set; }
    }
}
