namespace Intuit.Dalvevik.Quaroria.Service.Reporter
{
    /// <summary>
    /// An interface for FeedbackForm commands
    /// </summary>
    public interface IFeedbackForm
    {
        /// <summary>
        /// Returns the form's bool result.
        /// </summary>
        bool Result();
    }
}
