/*
 * Runs the screen shown while a failed install is rolled back. When it loads, it disables the
 * parent window's close button, sets the status text and asks the owner to start the uninstall.
 * The owner's progress reports then drive the bar through installProgressChanged. When the bar
 * reaches its MaxValue, the screen moves to the next screen, turns the close button back on and
 * shows Finish. It then reports completion to the owner and shows the log-folder button only when
 * MSI logging is verbose. Callers set the error text with the setter methods, and the start and
 * cancel members only write a trace line.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Intuit.Tax.Installers.Setup.Properties;
using System.Drawing;
using Intuit.Jalrato.Esd.Core.Specific.Installation;

namespace Intuit.Tax.Installers.Setup
{
    public partial class InstallErrorRollbackScreen : InstallerScreen, IInstallProcessOwner
    {
        public InstallErrorRollbackScreen(IInstallerScreenOwner owner, String name, String prev, String next)
            : base(owner, name, prev, next)
        {
            InitializeComponent();
            // Replaces the designer's width limit so the label, which sits at x = 134, wraps
            // inside the panel. A height of 0 means the height has no limit.
            this.m_errorMessageLabel.MaximumSize = new Size(
                this.m_screenContentPanel.Size.Width - 134,
                0);     
            
            // Hides the base screen's navigation buttons by their tags, so Finish is the only
            // button left, and it stays hidden until the rollback completes.
            showControlWithTag(this.m_buttonAreaBackground, "Next", false);
            showControlWithTag(this.m_buttonAreaBackground, "Back", false);
            showControlWithTag(this.m_buttonAreaBackground, "Cancel", false);
            this.m_showLogFilesButton.Visible = false;
            this.m_defaultControl = this.m_exitButton;
        }

        public void setErrorDescription(InstallationError error, bool displayHelpLink = false)
        {
            m_errorMessageLabel.Text = error.ErrorDescription;
            m_rollbackErrorDescriptionLabel.Text = error.ErrorDetails;
            m_errorCodeLabel.Text = "Error Code: " + error.ErrorCode.ToString();
            SolutionsUrl = error.ErrorSolutionURL;
            // The link is added only when the caller asks for it and a non-blank solution URL
            // exists. "Learn more" is appended directly after the details text, and the URL is
            // stored as LinkData for ErrorLink_Clicked to read.
            if (displayHelpLink && !String.IsNullOrWhiteSpace(error.ErrorSolutionURL))
            {
                m_rollbackErrorDescriptionLabel.Text = m_rollbackErrorDescriptionLabel.Text + "Learn more";
                m_rollbackErrorDescriptionLabel.Links.Add(m_rollbackErrorDescriptionLabel.Text.Length - "Learn more".Length, m_rollbackErrorDescriptionLabel.Text.Length, error.ErrorSolutionURL);
                m_rollbackErrorDescriptionLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(ErrorLink_Clicked);
            }
        }
        private void ErrorLink_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            //Open the more info//
            if ((e == null) || (e.Link == null) || (e.Link.LinkData == null))
                return;
            //Hence we are able to recive link object,open them in defult browser
            String url = e.Link.LinkData as String;
            // Opens only well-formed absolute URIs. Anything else is ignored without a message.
            if ((url == null) || !Uri.IsWellFormedUriString(url, UriKind.Absolute))
                return;
            // Checks for a connection before launching the default browser. Launch failures are
            // logged rather than thrown to the UI.
            if(ApplicationUtils.CheckInternetConnection(this))
            {
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception ex)
                {
                    ApplicationUtils.WriteLiteLog(String.Format("Failed to open url using default browser with error {0}", ex));
                }
            }
            else
            {
                ApplicationUtils.WriteLiteLog("CheckInternetConnection function faield");
            }
        }
        public void setExitButtonLabel(String label)
        {
            this.m_exitButton.Tag = label;
            this.m_exitButton.Text = "&" + label;
        }

        public void setErrorDescription(String label)
        {
            this.m_rollbackErrorDescriptionLabel.Text = label;
        }

        public void setMessageLabel(String label)
        {
            this.m_errorMessageLabel.Text = label;
        }

        /// <summary>
        /// For example, error 5 with the label "Access" gives "Error Code: 5(Access)", with no
        /// space before the parenthesis.
        /// </summary>
        public void setCodeLabel(UInt32 error, String label)
        {
            this.m_errorCodeLabel.Text = "Error Code: " + error.ToString()
                                         + "(" + label  + ")";
        }

        public void hideWarningIcon()
        {
            m_warningIconPictureBox.Hide();
        }

		 public void startInstallProcess()
        {
            Trace.WriteLine("Install Error Rollback Screen: Nothing to do");
        }

        public void startUninstallProcess()
        {
            Trace.WriteLine("Install Error Rollback Screen: Nothing to do");
        }

        public void cancelInstallProcess()
        {
            Trace.WriteLine("Install Error Rollback Screen: Nothing to do");
        }

		public bool checkIfAllMSIsInstalled()
        {
            // This screen keeps no install state of its own, so it defers to the owner.
            return Owner.checkIfAllMSIsInstalled(); 
        }

        void transitionToNextScreen( object sender, EventArgs e )
        {
            Trace.WriteLine("Timer event: Transition to the next screen");
            Trace.WriteLine("Source of the event " + sender.ToString());
            // The base next-button handler advances the wizard. The close button that
            // errorRollbackScreenLoaded disabled is then turned back on.
            base.nextButton_Click(this, e);
            Owner.ParentWindow.toggleFormCloseButton(true);
            m_exitButton.Visible = true;
        }

       public void  installProcessFinished(Object obj,EventArgs args)
        {
            Trace.WriteLine("MSI Error Rollback Screen: Rollback is done");
            Owner.installProcessFinished(obj,args);
            // The log-folder button appears only when the owner's MSILOGLEVEL variable counts as
            // verbose logging.
            if (Owner != null && ApplicationUtils.isVerboseLoggingMode(Owner.getInstallVariableForKey<MsiInstallVariable>("MSILOGLEVEL") as MsiInstallVariable))
            {
                this.m_showLogFilesButton.Visible = true;
            }
            else
            {
                //hide it since verbose logging is off
                this.m_showLogFilesButton.Visible = false;
            }
        }

        public void installProgressChanged(Object obj, MsiProgressChangedEventArgs arg)
        {
            Trace.WriteLine(String.Format("Error Rollback Screen: Decrementing Progress Bar {0}", arg.ProgressPercentage));
            Trace.WriteLine(String.Format("Error Rollback Screen: Current Status {0}", arg.Description ));
            this.m_errorRollbackProgressBar.Value = arg.ProgressPercentage;
            this.m_errorRollbackProgressBar.Refresh();
            // ProgressPercentage is compared against the bar's MaxValue of 700. It is not compared
            // against 100. Reaching that value moves to the next screen first and then runs the
            // completion handling.
            if (this.m_errorRollbackProgressBar.Value >= this.m_errorRollbackProgressBar.MaxValue)
            {
                transitionToNextScreen(this, EventArgs.Empty);
                installProcessFinished(obj,arg);
            }
        }

        public void installFilesInUseDetected( System.Object sender, FilesInUseDetectedEventArgs e)
        {
            Trace.WriteLine("MSI Error Rollback Screen: Can't install, file is in use by other processes");
        }

        private void errorRollbackScreenLoaded(Object sender, EventArgs e)
        {
            // The status label is found in the parent window by its tag. The text is skipped if no
            // such control exists or it is not a Label.
            var label = this.Owner.ParentWindow.getControlWithTag("Tick Count Text Label") as System.Windows.Forms.Label;
            if (label != null)
            {
                label.Text = "Rolling back the installation...";
            }
            Owner.ParentWindow.toggleFormCloseButton(false);
            Owner.ParentWindow.Refresh();
            
            // Starts the rollback. Progress returns through installProgressChanged and completion
            // through installProcessFinished.
            Owner.startUninstallProcess();
        }
        private void exitRollbackButton_Click(Object sender, EventArgs e)
        {
            Owner.exitUI(true);
        }

        private void showLogFolderInExplorer(object sender, EventArgs e)
        {
            // Flushes pending trace output so the log files are current before Explorer opens
            // their folder.
            Trace.Flush();
            Process.Start("explorer.exe", ApplicationUtils.getLogFilesParentFolder());
        }
    }
}
