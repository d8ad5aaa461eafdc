using System;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections;

//The changes made inside this file is with respect to covering unhandled exceptions 
//to display the runtime error message.
//Previous code was only handling unhandled exceptions before unpacking data and initializing the data dictionary. 
//After initialization, exceptions were not handled and the installer was prematurely closing. 

namespace Intuit.Tax.Installers.Setup
{
	/// <summary>
	/// The creative experience installer's main class
	/// </summary>
	static class ApplicationShell
	{
        /// <summary>
        /// Application's main entry point
        /// </summary>
        [STAThread]
        static void Main()
        {
            Thread.CurrentThread.Priority = ThreadPriority.Lowest;
            //Catching exceptions
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnThreadException);
            // Must be set before any window is created, or Windows Forms throws. CatchException
            // sends UI-thread exceptions to OnThreadException instead of ending the process.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Covers exceptions from other threads. The runtime still ends the process once this
            // handler returns.
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnAppDomainException);
            // Dependencies are looked up as embedded resources named namespace + "." + simple name
            // + ".dll". A request for "Foo, Culture=neutral" looks for
            // "Intuit.Tax.Installers.Setup.Foo.dll". A null return lets the load fail as usual.
            currentDomain.AssemblyResolve += (sender, args) =>
            {
                // Get the Assembly name for resolution.
                String assemblyFile = MethodBase.GetCurrentMethod().DeclaringType.Namespace +
                                      "." + new AssemblyName(args.Name).Name + ".dll";

                // Load the assembly from the specified path.                    
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyFile))
                {
                    if (stream == null) return null;

                    byte[] assemblyData = new byte[stream.Length];
                    stream.Read(assemblyData, 0, assemblyData.Length);
                    return Assembly.Load(assemblyData);
                }
            };
            // Add the event handler for handling non-UI thread exceptions to the event.
            //[START] Catch Thread and Unhandled Exceptions

            ApplicationController controller = null;
            // Two newlines, which give a blank line between trace blocks.
            String stackTraceSeparator = String.Format("{0}{1}", Environment.NewLine, Environment.NewLine);

            try
            {
                bool abandonCurrentProcess = false;

                // This process hands over to a copy in temp only outside install mode, and only
                // when launchFromTempMode asks for it.
                if (!ApplicationUtils.isInstallMode() && ApplicationUtils.launchFromTempMode())
                {
                    System.Diagnostics.Trace.WriteLine("Copy self to temp and re-launch");
                    abandonCurrentProcess = true;
                }

                if (!abandonCurrentProcess)
                {

                    // Delete registry entry that is used to restart the installer after prerequisites.exe
                    // This is required because we *cannot* delete AppMutex.lock file to privent multiple instances running.
                    RegistryVariable runMutexResetRegistry = new RegistryVariable("HKLM", // hive
                                  "Microsoft\\Windows\\CurrentVersion\\Run", // subkey
                                  "TurboTax 2018", 
                      Microsoft.Win32.RegistryValueKind.String,
                      ""
                      );

                    // Runs before the controller exists. A failure here reaches the catch with
                    // controller null, so it goes to clickForSolution instead of the message box.
                    runMutexResetRegistry.RemoveRegistryValue();

                    //present .NET ask dialog
                    controller = new ApplicationController();
                }
                else
                {
                    // Relaunch from temp folder if not interactive mode
                    // Command line options are forwarded
                    ApplicationUtils.relaunchSelfFromTempForUninstallRepair("config.xml");

                    System.Diagnostics.Trace.WriteLine("Re-launching from temp");
                }
            }
            catch (Exception exceptionObject)
            {
                ApplicationUtils.WriteLiteLog(String.Format("ApplicationShell Exception occurred {0}", exceptionObject));

                //Construct a simple error message containing the exception details
                String errorMessage = String.Format("ApplicationShell Exception occurred: {1}{0}" + "Stack trace: {2}{0}", 
                    stackTraceSeparator, exceptionObject.Message, exceptionObject.StackTrace);

                // The message box needs a controller and a non-command-line run; every other
                // failure goes to clickForSolution.
                if (controller != null && (!ApplicationUtils.isCommandLineMode()))
                {
                    InstallerUIController.ShowRuntimeErrorMessageBoxAndExit(controller, errorMessage, "ApplicationShell Exception");
                }
                else
                {
                    ApplicationUtils.clickForSolution(123);
                }
            }
            finally
            {
                // Runs after success and after the catch. The relaunch path leaves controller
                // null, so it ends without ExitApplication. Trace listeners are flushed and closed
                // before ExitApplication is called.
                if (controller != null)
                {
                    System.Diagnostics.Trace.WriteLine(stackTraceSeparator + "Closing Application at " + DateTime.Now.ToLocalTime());
                    System.Diagnostics.Trace.Close();
                    controller.ExitApplication();
                }                
            }
        }
        static void OnAppDomainException(object sender, UnhandledExceptionEventArgs eventArgs)
        {
            // ExceptionObject need not be an Exception; such objects are neither logged nor shown.
            Exception exceptionObject = eventArgs.ExceptionObject as Exception;
            String stackTraceSeparator = String.Format("{0}{1}", Environment.NewLine, Environment.NewLine);

            if (exceptionObject != null)
            {
                //Construct a simple error message containing the exception details
                String errorMessage = String.Format("Unhandled Exception occurred: {1}{0}" + "Stack trace: {2}{0}", 
                    stackTraceSeparator, exceptionObject.Message, exceptionObject.StackTrace);

                System.Diagnostics.Trace.WriteLine(stackTraceSeparator + "Unhandled Exception Details Start" + stackTraceSeparator);
                System.Diagnostics.Trace.WriteLine(errorMessage);
                System.Diagnostics.Trace.Write(stackTraceSeparator + "Unhandled Exception Details End" + stackTraceSeparator);
                ApplicationUtils.WriteLiteLog(String.Format("ApplicationShell OnAppDomainException occurred {0}", exceptionObject));

                if (!ApplicationUtils.isCommandLineMode())
                {
                    // Null is passed because the controller built in Main is not reachable from
                    // this handler.
                    InstallerUIController.ShowRuntimeErrorMessageBoxAndExit(null, errorMessage, "Unhandled Exception");
                }
            }
        }
        static void OnThreadException(object sender, ThreadExceptionEventArgs eventArgs)
        {
            Exception exceptionObject = eventArgs.Exception;

            String stackTraceSeparator = String.Format("{0}{1}", Environment.NewLine, Environment.NewLine);

            if (exceptionObject != null)
            {
                //Construct a simple error message containing the exception details
                String errorMessage = String.Format("Thread Exception occurred: {1}{0}" + "Stack trace: {2}{0}", 
                    stackTraceSeparator, exceptionObject.Message, exceptionObject.StackTrace);

                System.Diagnostics.Trace.WriteLine(stackTraceSeparator + "Thread Exception Details Start" + stackTraceSeparator);
                System.Diagnostics.Trace.WriteLine(errorMessage);
                System.Diagnostics.Trace.Write(stackTraceSeparator + "Thread Exception Details End" + stackTraceSeparator);
                ApplicationUtils.WriteLiteLog(String.Format("ApplicationShell OnThreadException occurred {0}", exceptionObject));

                // In command-line mode the exception is only traced and logged, with no message
                // box.
                if (!ApplicationUtils.isCommandLineMode())
                {
                    InstallerUIController.ShowRuntimeErrorMessageBoxAndExit(null, errorMessage, "Thread Exception");
                }
            }
        }
    }
}
