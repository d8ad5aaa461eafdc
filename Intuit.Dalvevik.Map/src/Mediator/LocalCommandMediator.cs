/*
 * Keeps one multicast delegate per key and runs it synchronously in Publish or on a pool thread in
 * AsyncPublish. The dictionary lock is held only to read or replace a delegate, never while
 * handlers run.
 */
namespace Intuit.Dalvevik.Map.Mediator
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// The in-process command mediator.
    /// </summary>
    public class LocalCommandMediator : ICommandMediator
    {
        private readonly Dictionary<string, CommandHandler> handlers = new Dictionary<string, CommandHandler>();

        public void Subscribe(object messageKey, CommandHandler handler)
        {
            // Keys are compared by their ToString text, so an enum value Save and the string
            // "Save" share handlers; a null key throws here.
            string key = messageKey.ToString();
            lock (this.handlers)
            {
                CommandHandler current;
                this.handlers.TryGetValue(key, out current);
                // Removing before adding means subscribing the same handler twice leaves one copy,
                // moved to the end; with no current delegate, null minus handler stays null and
                // plus handler gives the handler.
                this.handlers[key] = (current - handler) + handler;
            }
        }

        public void Unsubscribe(object messageKey, CommandHandler handler)
        {
            string key = messageKey.ToString();
            lock (this.handlers)
            {
                CommandHandler current;
                if (this.handlers.TryGetValue(key, out current))
                {
                    // Removing the last handler stores null under the key, which Publish treats as
                    // no subscriber.
                    this.handlers[key] = current - handler;
                }
            }
        }

        public object Publish(object messageKey, object sender, EventArgs args)
        {
            CommandHandler handler;
            lock (this.handlers)
            {
                this.handlers.TryGetValue(messageKey.ToString(), out handler);
            }

            // A multicast call returns only the last handler's answer; a throwing handler stops
            // the later ones and its exception reaches the caller.
            return handler == null ? null : handler(sender, args);
        }

        public void AsyncPublish(object messageKey, object sender, EventArgs args, Action<object> callback)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    object result = this.Publish(messageKey, sender, args);
                    if (callback != null)
                    {
                        callback(result);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the handlers or the callback are logged here; the callback
                    // is skipped when Publish throws.
                    Logger.Instance().Error("LocalCommandMediator.AsyncPublish " + messageKey, ex);
                }
            });
        }
    }
}
