using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Interop;
using Intuit.Dalvevik.Map.UI;
using Intuit.Dalvevik.Quaroria.Service.Help;
using Intuit.Dalvevik.Quaroria.Service.Reporter;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.UseCase.Diagnostics;
using Intuit.Dalvevik.Quaroria.UseCase.TaxReturn;
using Intuit.Dalvevik.Map.UI.Wpf;
using System.Windows;
using Intuit.Dalvevik.Quaroria.UseCase.Help.Wpf;
using Application = System.Windows.Application;

// NOTE USE OF Diag instead of Diagnostics due to WPF specific issue
using Diag = System.Diagnostics;


namespace Intuit.Dalvevik.Quaroria.UseCase.Help
{
    /// <summary>
    /// Represents the controller that should be used during the help use case.
    /// This class is responsible for establishing the use case.
    /// </summary>
    public class HelpUseCaseController : IDisposable
    {

        #region constants

        /// <summary>
        /// If this message is sent, then the Help should be not showing any welcome 
        /// screen and should instead not display anything at all.  Any Help request
        /// should be handled automatically and far in the background.
        /// </summary>
        private const string NoCurrentTopic = "NoCurrentTopic";

        #endregion

        #region member Vars

        /// <summary>
        /// the potential loaded hub for the topic
        /// </summary>
        private IWorkspace myWorkspace = null;

        /// <summary>
        /// the potential loaded user control
        /// </summary>
        private Control myUserControl = null;

        /// <summary>
        /// the potential loaded helpService
        /// </summary>
        private IHelpService myHelpService = null;

        /// <summary>
        /// Wpf dialog that may be open, like WPF Welcome Screen
        /// </summary>
        private Window  myWpfHelpDialog = null;

        #endregion

        #region Use Case Setup
        /// <summary>
        /// Establishes the help related element in the given workspace.
        /// </summary>
        /// <param name="workspace">the workspace</param>
        public void Start(IWorkspace workspace)
        {
            // Stop runs first so that a repeated Start closes any open dialog and detaches the
            // earlier workspace before the new one is kept.
            Stop();
            myWorkspace = workspace;
            // resolving the service registers it when it is missing
            IHelpService helpService = HelpService;
        }

        /// <summary>
        /// Halts any help-related elements in the given workspace.
        /// </summary>
        public void Stop()
        {

            if (myWpfHelpDialog != null)
            {
                myWpfHelpDialog.Close();
            }

            if (myWorkspace != null)
            {
                // Unregister before dropping the reference so that the old workspace no longer
                // calls DisposeControl.
                myWorkspace.UnregisterWorkspaceControlRemoved(DisposeControl);
                myWorkspace = null;
            }
            // Passing the control itself as sender makes the check in DisposeControl match, so any
            // loaded control is disposed here.
            DisposeControl(myUserControl, new EventArgs());
        }

        /// <summary>
        /// Disposes the control if the sender matches the 'in memory UserControl'
        /// </summary>
        /// <param name="sender">control saying goodbye</param>
        /// <param name="args">usually not used</param>
        private void DisposeControl(object sender, EventArgs args)
        {

            // Only the control this controller loaded is disposed. Removal events for other
            // controls, or a null control, do nothing.
            if ((myUserControl != null) && (myUserControl == sender))
            {
                myUserControl.Dispose();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// the help service used
        /// </summary>
        public IHelpService HelpService
        {
            get
            {
                // The container is asked on every read, so a service registered elsewhere wins
                // over the cached field.
                myHelpService = Map.Factory.Ioc.TryResolve<IHelpService>();
                if (myHelpService == null)
                {
                    // Registering the singleton fallback means later reads resolve that same
                    // instance.
                    myHelpService = Quaroria.Service.Help.HelpService.Instance;
                    Map.Factory.Ioc.Register<IHelpService>(myHelpService);
                }
                return myHelpService;
            }
            set
            {
                // A null value is cached but not registered, so the next get resolves from the
                // container again and replaces it.
                if (value != null)
                {
                    Map.Factory.Ioc.Register<IHelpService>(value);
                }
                myHelpService = value;
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Invokes the AboutDialog
        /// </summary>
        public void InvokeAboutDialog()
        {
            // The scan runs before the window is built and can block the caller for about
            // MaxWaitTime.
            DoFormScanForHelp(UserPrompts.ProgressAboutTurboTaxFormScan);
            Wpf.AboutView aboutView = new Wpf.AboutView();
            // Without a WPF Application there is no main window to own the dialog, so nothing is
            // shown.
            if (aboutView != null && (Application.Current != null))
            {
                aboutView.Owner = Application.Current.MainWindow;
                aboutView.ShowDialog();
            }
        }
        #endregion

        /// <summary>
        /// Show progress message sion sing UCEvent Progress.
        /// Called to display a message to user before a potential long operation, such as a formscan.
        /// </summary>
        private void ShowProgress(string prompt)
        {
            ProgressEventArgs progress = new ProgressEventArgs("accesshelpformscan", prompt, true);
            progress.Manual = true;
            UseCaseMeditor.EventMediator.Publish(UseCaseEvents.Progress, this, progress);
        }

        /// <summary>
        /// Close the progress dialog that was opened in UserProceedUseCaseController
        /// </summary>
        private void CloseProgress()
        {
            ProgressEventArgs doneProgress = new ProgressEventArgs();
            doneProgress.Complete = true;
            UseCaseMeditor.EventMediator.Publish(UseCaseEvents.Progress, this, doneProgress);
        }

        /// <summary>
        /// Shows the progress dialog and initiates the form scan. This should only be used if the running commands
        /// will not be oncoming user requested actions anywhere to display content in help.
        /// </summary>
        /// <param name="message">message to display to user while form scan happening</param>
        private void DoFormScanForHelp(string message)
        {
            ITaxDataModelService tdms = Map.Factory.Ioc.TryResolve<ITaxDataModelService>();
            // if there already is a runtime, no need to do a formscan
            if ((tdms != null) && (tdms.ActiveRuntime == null))
            {
                ShowProgress(message);
                // Reset before Start so that time left over from an earlier wait does not shorten
                // this one.
                myHelpScanTimer.Reset();
                myHelpScanTimer.Start();
                // This polls once a second on the calling thread. With MaxWaitTime at 10000 ms, it
                // stops after about ten checks even if no runtime appears.
                while ((myHelpScanTimer.ElapsedMilliseconds < MaxWaitTime) &&
                       (tdms.ActiveRuntime == null))
                {
                    // Wait for Runtime to exist
                    Thread.Sleep(1000);
                }
                myHelpScanTimer.Stop();
                // The progress display closes whether or not a runtime appeared, and callers
                // continue either way.
                CloseProgress();
            }
        }

        /// <summary>
        /// Just go to more about this screen
        /// </summary>
        public void GoToMoreAboutThisScreen()
        {
            if (HelpService != null)
            {
                HelpService.DisplayHelp(HelpType.ProgramHelpType, "~/help/htmlview.aspx?target=/wtehelp/0-source/GDH/m55000-help-screen-files-main.htm", false, false);
            }
        }

        /// <summary>
        /// Closes the QUARORIA application if there is a discovered current window.
        /// </summary>
        private void ShutdownAppGracefully()
        {
            if (Application.Current != null)
            {
                // Shutdown goes through WPF with exit code 0. Without an Application the process
                // is killed at once, and no shutdown handling runs.
                Application.Current.Shutdown(0);
            }
            else
            {
                Diag::Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// is object disposed
        /// </summary>
        /// <returns></returns>
        internal bool IsDisposed
        {
            get { return this.disposed; }
        }

        #region IDisposable Members

        /// <summary>
        /// dispose of object resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose, the finalizer is no longer needed.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IDisposable helper Members

        /// <summary>
        /// IDisposable helper Method dispose of object resources
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Managed objects are only touched on the explicit path. During finalization they
                // may already have been finalized.
                if (disposing)
                {
                    // get rid of managed resources
                    if (myUserControl != null)
                    {
                        myUserControl.Dispose();
                        myUserControl = null;
                    }
                }
            }
            disposed = true;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~HelpUseCaseController()
        {
            // Passing false keeps the finalizer away from myUserControl.
            Dispose(false);
        }

        /// <summary>
        /// if it's disposed... 
        /// </summary>
        private bool disposed = false;
        #endregion

        #region Data Members

        /// <summary>
        /// Timer used to time the formscans starting to load the HTML help content.
        /// </summary>
        private Stopwatch myHelpScanTimer = new Stopwatch();

        /// <summary>
        /// Arbitrary big block of time here -- 10 seconds. If the scan takes longer 
        /// than this, we want to bail out because it's a problem.
        /// </summary>
        long MaxWaitTime = 10000;

        #endregion
    }
}
