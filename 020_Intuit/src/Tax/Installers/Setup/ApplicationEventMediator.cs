using Intuit.Tax.Installers.Mediator;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Application Event Mediator provides the event mediator used to broadcast
    /// events of the TaxProductInstaller.
    /// </summary>
    public class ApplicationEventMediator
    {
        #region Event Types        
        /// <summary>
        /// Sent when an instance of this application is launched with
        /// a command line implying a reinstall process.
        /// </summary>
        public static readonly string LaunchedSecondCopyOfSelfEvent = "Intuit.Tax.Installers.Setup.ApplicationEventMediator.LaunchedExecutableEvent"; 
        /// <summary>
        /// Event names are static readonly rather than const, so other assemblies read the value at
        /// run time instead of compiling the literal in.
        /// </summary>
        public static readonly string SecondCopyOfSelfWindowVisible = "Intuit.Tax.Installers.Setup.ApplicationEventMediator.SecondCopyOfSelfWindowVisible"; 
        /// <summary>
        /// Sent when a process restarts the installation with the reinstall mode.
        /// </summary>
        public static readonly string LaunchedWithReinstallRetryMode = "Intuit.Tax.Installers.Setup.ApplicationEventMediator.LaunchedWithReinstallRetryMode";
        #endregion

        #region EventMediator properties

        /// <summary>
        /// Accessor to the LocalEventMediator created by this class.        
        /// </summary>
        public static IEventMediator EventMediator
        {
            get
            {
                if (null == myEventMediator)
                {
                    // Created on first access. Every later caller shares this one
                    // LocalEventMediator, so a broadcast reaches listeners registered through any
                    // caller.
                    myEventMediator = new LocalEventMediator();
                }

                return myEventMediator;
            }
        }
        #endregion
        #region EventMediator member fields

        /// <summary>
        /// LocalEventMediator instance is used for all of 
        /// ApplicationEventMediator's event broadcasting.
        /// Read only accessor: EventMediator
        /// </summary>
        private static IEventMediator myEventMediator;
        #endregion                 
    }
}
