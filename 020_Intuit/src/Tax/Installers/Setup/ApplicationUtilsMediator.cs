using Intuit.Dalvevik.Map.Mediator;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Application Utilities Mediator is a management class for adding, executing, and removing action commands
    /// used by the TaxProductInstaller.
    /// </summary>
    public static class ApplicationUtilsMediator
    {
        #region MediatorCommands properties

        /// <summary>
        /// Accessor to the LocalCommandMediator created by this class.        
        /// </summary>
        public static ICommandMediator CommandMediator
        {
            get
            {
                // Created on first access. Every later caller gets this same LocalCommandMediator,
                // so commands added through one caller can be executed or removed by any other.
                if (null == myCommandMediator)
                {
                    myCommandMediator = new LocalCommandMediator();
                }

                return myCommandMediator;
            }
        }
        #endregion
        #region MediatorCommands member fields
        /// <summary>
        /// LocalCommandMediator instance is used for all of 
        /// TaxInstallerApplication's commands.
        /// Read only accessor: CommandMediator
        /// </summary>
        private static ICommandMediator myCommandMediator;
        #endregion
    }
}
