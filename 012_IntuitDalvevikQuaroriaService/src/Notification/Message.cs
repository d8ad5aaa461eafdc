namespace Intuit.Dalvevik.Quaroria.Service.Notification
{
    /// <summary>A notification message, named by INotificationService.</summary>
    public class Message
    {
    }
}
