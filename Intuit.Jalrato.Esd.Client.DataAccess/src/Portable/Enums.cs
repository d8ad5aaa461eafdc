namespace Intuit.Jalrato.Esd.Client.DataAccess.Portable
{
    /// <summary>
    /// Whether an activity-log row has been sent to the metrics server (ActivityLog.MetricsStatus).
    /// </summary>
    public enum MetricsStatus
    {
        NotSent,
        Sent,
        Ignored
    }

    /// <summary>
    /// How an application's activities reach the server (Application.ServerLoggingMode).
    /// </summary>
    public enum ServerLoggingMode
    {
        None,
        HttpClient
    }
}
