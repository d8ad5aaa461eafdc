namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    using System.Collections.Generic;

    /// <summary>
    /// This interface is used here by QUARORIA to make calls to
    /// private (private namespace) funtions in the EasyStepDebugTrace class.
    /// </summary>
    public interface IEasyStepDebugTrace
    {
        /// <summary>
        /// The Async variant takes the same arguments as the synchronous post.
        /// </summary>
        void PostWebTransaction(string title, bool response, WebDataSource source, string data, WebDataType type);

        void PostWebTransactionAsync(string title, bool response, WebDataSource source, string data, WebDataType type);

        void PostEFCounterChanged();

        void PostEFValidationFile(string fileName);

        /// <summary>
        /// Event arguments go in as an ordered list of pairs, so a key can appear more than once.
        /// </summary>
        void PostEvent(string eventType, string eventName, IList<KeyValuePair<string, string>> eventArgs, bool success);
    }
}
