namespace Intuit.Dalvevik.Map.Mediator
{
    using System;

    /// <summary>
    /// Broadcasts events by key to every subscribed handler.
    /// </summary>
    public interface IEventMediator : Intuit.Tax.Installers.Mediator.IEventMediator
    {
        /// <summary>
        /// Publishes on a pool thread and returns at once.
        /// </summary>
        void AsyncPublish(object messageKey, object sender, EventArgs args);
    }
}
