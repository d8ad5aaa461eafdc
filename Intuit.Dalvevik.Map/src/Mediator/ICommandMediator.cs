namespace Intuit.Dalvevik.Map.Mediator
{
    using System;

    /// <summary>
    /// Handles a command and answers it.
    /// </summary>
    public delegate object CommandHandler(object sender, EventArgs args);

    /// <summary>
    /// Sends commands by key to their handlers and hands the answer back.
    /// </summary>
    public interface ICommandMediator
    {
        void Subscribe(object messageKey, CommandHandler handler);

        void Unsubscribe(object messageKey, CommandHandler handler);

        /// <summary>
        /// Runs the handlers of the key and returns the last one's answer (null when none is subscribed).
        /// </summary>
        object Publish(object messageKey, object sender, EventArgs args);

        /// <summary>
        /// Publishes on a pool thread; the answer goes to the callback when one is given.
        /// </summary>
        void AsyncPublish(object messageKey, object sender, EventArgs args, Action<object> callback);
    }
}
