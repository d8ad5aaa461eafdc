/*
 * Routes published messages to handlers registered under the string form of a key, within one
 * process. Subscribe and Unsubscribe change the handler list of a per-key dispatcher, which is
 * created on first subscription, and Publish passes sender and args to that dispatcher, doing
 * nothing for unknown keys.
 */
using System;
using System.Collections.Generic;

using Intuit.Tax.Installers.Setup;

namespace Intuit.Tax.Installers.Mediator
{
    public class LocalEventMediator : IEventMediator
    {
        private Dictionary<string, LocalEventDispatcher> myEventMap = null;

        public void Subscribe(object messageKey, EventHandler eventHandler)
        {
            // Keys are compared by their ToString text, so distinct objects with equal text share
            // one channel.
            string tmessageKey = messageKey.ToString();
            // Removing first means repeated subscriptions of the same handler still fire it once
            // per publish.
            Unsubscribe(tmessageKey, eventHandler);

            if (!EventMap.ContainsKey(tmessageKey))
            {
                EventMap[tmessageKey] = new LocalEventDispatcher();
            }

            EventMap[tmessageKey].delegateList += eventHandler;
        }

        public void Unsubscribe(object messageKey, EventHandler eventHandler)
        {
            string tmessageKey = messageKey.ToString();

            if (!EventMap.ContainsKey(tmessageKey))
                return;

            EventMap[tmessageKey].delegateList -= eventHandler;
        }

        public void Publish(object messageKey, object sender, EventArgs args)
        {
            string tmessageKey = messageKey.ToString();

            if (!EventMap.ContainsKey(tmessageKey))
                return;

            EventMap[tmessageKey].Publish(sender, args);
        }

        /// <summary>
        /// Created on first use; dispatchers stay in the map even after all handlers unsubscribe.
        /// </summary>
        private Dictionary<string, LocalEventDispatcher> EventMap
        {
            get
            {
                if (myEventMap == null)
                {
                    myEventMap = new Dictionary<string, LocalEventDispatcher>();
                }
                return myEventMap;
            }
        }

        private class LocalEventDispatcher
        {
            /// <summary>
            /// The empty initial delegate keeps the invocation list non-null after every handler is
            /// removed.
            /// </summary>
            public event EventHandler delegateList = delegate { };

            public void Publish(object sender, EventArgs args)
            {
                Delegate[] tList = delegateList.GetInvocationList();
                // Walks backwards, so the newest handler runs first and the empty initial delegate
                // last.
                for (int i = tList.GetLength(0) - 1; 0 <= i; --i )
                {
                    try
                    {
                        tList[i].DynamicInvoke(sender, args);
                    }
                    catch (Exception sx)
                    {
                        ApplicationUtils.WriteLiteLog("LocalEventDispatcher error: " + sx);
                        // Rethrowing ends the loop, so handlers subscribed before the failing one
                        // are skipped; DynamicInvoke wraps the handler's exception in
                        // TargetInvocationException.
                        throw;
                    }
                }
            }
        }
    }
}
