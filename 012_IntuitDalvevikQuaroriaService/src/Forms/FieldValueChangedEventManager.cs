using System;
using System.Windows;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// Special event manager for the FieldValueChanged event since we need to attach and detach this event to
    /// an instance rather than to the static event of WeakEventManager.  Our sub class overrides the
    /// StartListening and StopListening event from WeakEventManager to do the attach and detach of the
    /// weak event and then also introduces a new static method signature for AddListener and RemoveListener
    /// that use our attach and detach instead of the WeakEventManager base class versions that use Event The
    /// delegate helper that generates the delegate.
    /// 
    /// NOTE: WeakEvents.FieldValueChanged should only be used by classes that implement
    /// IFormInteractionModel and not directly through the WeakEventManager.AddListener and
    /// WeakEventManager.RemoveListener
    /// </summary>
    public class FieldValueChangedEventManager : WeakEventManager
    {
        /// <summary>
        /// Override of WeakEventManager.StartListening that does the attach to the FieldValueChanged event.
        /// </summary>
        /// <param name="source">The event source.</param>
        protected override void StartListening(object source)
        {
            // Throws InvalidCastException when the source is not an IFormInteractionModel. Only
            // AddListener below guarantees that type.
            IFormInteractionModel interaction = (IFormInteractionModel)source;
            interaction.FieldValueChanged += new EventHandler<FormFieldValueEventArgs>(interaction_FieldValueChanged);
        }

        /// <summary>
        /// Override of WeakEventManager.StopListening that does the detach from the FieldValueChanged event.
        /// </summary>
        /// <param name="source">The event source.</param>
        protected override void StopListening(object source)
        {
            IFormInteractionModel interaction = (IFormInteractionModel)source;
            // Removing a new delegate still detaches the handler, because delegates compare equal
            // by target and method.
            interaction.FieldValueChanged -= new EventHandler<FormFieldValueEventArgs>(interaction_FieldValueChanged);
        }

        /// <summary>
        /// Method called by the FieldValueChanged event that delivers the event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        void interaction_FieldValueChanged(object sender, FormFieldValueEventArgs e)
        {
            // Forwards to every weak listener registered for this sender. The listeners are held
            // weakly, so they do not keep the source alive.
            this.DeliverEvent(sender, e);
        }

        /// <summary>
        /// Add a weak listener to start listening to the FieldValueChanged event.
        /// </summary>
        /// <param name="source">The object being listened to.</param>
        /// <param name="listener">The listener that is to be added to the Access List.</param>
        public static void AddListener(IFormInteractionModel source, IWeakEventListener listener)
        {
            // Callers must go through this typed method so that StartListening's cast holds.
            CurrentManager.ProtectedAddListener(source, listener);
        }

        /// <summary>
        /// Remove an object from the access list.
        /// </summary>
        /// <param name="source">The object being listened to.</param>
        /// <param name="listener">The listener that is to be removed from the Access List.</param>
        public static void RemoveListener(IFormInteractionModel source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        /// <summary>
        /// Returns the singleton instance of this event manager.
        /// </summary>
        private static FieldValueChangedEventManager CurrentManager
        {
            get 
            {
                // WeakEventManager keeps managers per dispatcher thread, so each UI thread gets
                // its own instance.
                Type managerType = typeof(FieldValueChangedEventManager);
                FieldValueChangedEventManager manager = (FieldValueChangedEventManager)GetCurrentManager(managerType);
                // If needed, create a new one.
                if (manager == null)
                {
                    manager = new FieldValueChangedEventManager();
                    // Registering the instance lets later calls on the same thread reuse it
                    // instead of creating another.
                    SetCurrentManager(managerType, manager);
                }

                return manager;
            }
        }
    }
}
