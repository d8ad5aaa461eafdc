namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using Intuit.Dalvevik.Map.Mediator;

    /// <summary>
    /// Static class that contains the instances of the mediators used within the use case dll.
    /// </summary>
    public static class UseCaseMeditor
    {
        /// <summary>
        /// The event mediator
        /// </summary>
        private static IEventMediator myEventMediator;

        /// <summary>
        /// The command mediator
        /// </summary>
        private static ICommandMediator myCommandMediator;

        /// <summary>
        /// Gets the event mediator.
        /// </summary>
        /// <value>
        /// The event mediator.
        /// </value>
        public static IEventMediator EventMediator
        {
            get
            {
                // Created on first access and kept for the life of the process. Every part of the
                // application shares this one event mediator, and there is no setter to replace
                // it.
                if (myEventMediator == null)
                {
                    myEventMediator = new LocalEventMediator();
                }

                return myEventMediator;
            }
        }

        /// <summary>
        /// Gets the command mediator.
        /// </summary>
        /// <value>
        /// The command mediator.
        /// </value>
        public static ICommandMediator CommandMediator
        {
            get
            {
                // Same lazy creation as EventMediator, but it produces a separate object from the
                // event mediator.
                if (myCommandMediator == null)
                {
                    myCommandMediator = new LocalCommandMediator();
                }

                return myCommandMediator;
            }
        }
    }
}
