using Intuit.Tax.Installers.Mediator;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Defines the commands that are compatible with the IMediator interface used to execute 
    /// commands for this application. The commands will remain in sync with the IMediator in regards
    /// to how they are created and executed
    /// </summary>
    class ApplicationUtilsCommands
    {        
        /// <summary>
        /// Command definition for a command used to get the command line that
        /// the installer application was started with.
        /// </summary>        
        public const string GetCommandLine                = "Intuit.Tax.Installers.Setup.ApplicationUtils.GetCommandLine";

        /// <summary>
        /// Command definition for a command used to get the path to the 
        /// executable file for this tax product installer application.
        /// </summary>        
        public const string GetExecutablePath             = "Intuit.Tax.Installers.Setup.ApplicationUtils.GetExecutablePath";

        /// <summary>
        /// Command definition for a command used to get the error window 
        /// dialogue object
        /// </summary>        
        public const string GetErrorWindowDialog = "Intuit.Tax.Installers.Setup.ApplicationUtils.GetErrorWindowDialog";     
    }
}
