namespace Intuit.Dalvevik.Map.Mediator
{
    using System;
    using System.Threading;

    /// <summary>
    /// The in-process event mediator: part 020's LocalEventMediator, plus publishing on a pool thread.
    /// </summary>
    public class LocalEventMediator : Intuit.Tax.Installers.Mediator.LocalEventMediator, IEventMediator
    {
        public void AsyncPublish(object messageKey, object sender, EventArgs args)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    this.Publish(messageKey, sender, args);
                }
                catch (Exception ex)
                {
                    Logger.Instance().Error("LocalEventMediator.AsyncPublish " + messageKey, ex);
                }
            });
        }
    }
}
