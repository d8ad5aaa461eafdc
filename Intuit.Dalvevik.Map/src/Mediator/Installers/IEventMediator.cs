namespace Intuit.Tax.Installers.Mediator
{
    using System;

    /// <summary>
    /// The event mediator as part 020 calls it; Intuit.Dalvevik.Map.Mediator.IEventMediator extends it.
    /// </summary>
    public interface IEventMediator
    {
        void Subscribe(object messageKey, EventHandler eventHandler);

        void Unsubscribe(object messageKey, EventHandler eventHandler);

        void Publish(object messageKey, object sender, EventArgs args);
    }
}
