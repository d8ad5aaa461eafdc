using System;
using System.Diagnostics;
using System.Reflection;
using Intuit.Jalrato.Esd.Core.Specific.RestartManager;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
using Intuit.Jalrato.Esd.Core.Specific.Logging;
using Intuit.Jalrato.Esd.Core.Portable;
using Intuit.Jalrato.Esd.Core.Portable.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api
{
    /// <summary>
    /// The ApplicationRestartManager class provides functionality to manage restarting your application in case of a crash.
    /// </summary>
    public static class ApplicationRestartManager
    {
        ///<summary>
        /// The API Logger
        ///</summary>
        private static ApiLogger mLog = ApiLogger.GetInstance(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Register the current application to be restarted in the event of a crash. Provide the command line for restarting your application.
        /// </summary>
        /// <param name="commandLineArgs">Internal use only. Please do not use this parameter.</param>
        public static void RegisterApplicationRestart(String commandLineArgs)
        {
            try
            {
                mLog.Method(MethodInfo.GetCurrentMethod(), commandLineArgs);

                // Each call makes a new recovery instance; a restart command line registered
                // earlier is replaced with this one.
                var appRecovery = ApplicationRecovery.CreateInstance();
                appRecovery.RegisterApplicationRestart(commandLineArgs);
                // Passing null registers no process to be closed, so the program keeps running
                // during an update.
                appRecovery.RegisterProcessToExitWhenUpdating(null);
            }
            catch (Exception e)
            {
                mLog.Error(e);

                if( e is BaseException) 
                {
                    throw;
                } 
                else 
                {
                    throw new GeneralException(e.Message, e);
                }
            }            
        }

        /// <summary>
        /// Register the current application to be restarted in the event of a crash. Provide the command line for restarting your application.
        /// Optionally choose to exit your application during a Software Update.
        /// </summary>
        /// <param name="commandLineArgs">Internal use only. Please do not use this parameter.</param>
        public static void RegisterApplicationRestart(String commandLineArgs, Boolean exitCurrentProcessWhenUpdating)
        {
            try
            {
                mLog.Method(MethodInfo.GetCurrentMethod(), commandLineArgs, exitCurrentProcessWhenUpdating);

                var appRecovery = ApplicationRecovery.CreateInstance();
                appRecovery.RegisterApplicationRestart(commandLineArgs);

                if (exitCurrentProcessWhenUpdating)
                { 
                    // The current process id is registered so this process is closed when an
                    // update is applied.
                    appRecovery.RegisterProcessToExitWhenUpdating(Process.GetCurrentProcess().Id);
                }
                else
                {
                    // Passing false clears any earlier request to close this process.
                    appRecovery.RegisterProcessToExitWhenUpdating(null);
                }
            }
            catch (Exception e)
            {
                mLog.Error(e);

                if( e is BaseException) 
                {
                    throw;
                } 
                else 
                {
                    throw new GeneralException(e.Message, e);
                }
            }            
        }        
    }
}
