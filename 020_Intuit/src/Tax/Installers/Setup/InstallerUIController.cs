using System;
using System.Collections.Generic;
using System.Windows.Forms;
#region ESD using directives
using Intuit.Jalrato.Esd.Core.Specific.Installation;
#endregion
using System.Diagnostics;
using Intuit.Tax.Installers.Setup.UI.Subclasses;
using System.Reflection;
using System.Configuration;
using System.Threading;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// This class provides window environment for the Installer/Uninstaller. It also takes care
    /// of showing the floating windows on the UI.
    /// </summary>
    public class InstallerUIController : IInstallerScreenOwner, IInstallerDataDictionary, IInstallProcessOwner
    {
        /// <summary>
        /// Constructor: Creates all installer screens linked to each other. Screens are created based on kinds specified
        /// by the installer variable. Shows the welcome screen indicating the start of the install/uninstall process.
        /// </summary>
        /// <param name="owner"></param>
        public InstallerUIController(IInstallController owner)
        {
            // Global application behavior concerning UI rendering must be set first.
            setUIRenderingMode(true);

            // The owner must be set before the screen variables are read from it below.
            m_installProcessOwner = owner;
            m_installInProgress = false;
            m_restartBootstrapper = false;
            m_floaters = new System.Collections.Generic.Dictionary<string, System.Windows.Forms.Form>();
            m_parentForm = new InstallerParentForm(this);
            m_installerScreenDict = new System.Collections.Generic.Dictionary<string, InstallerScreen>();

            m_progressUpdateDelegate = new invokeProgressOnGUIThread(updateProgressOnGUIThread);
            m_fileInUseDelegate = new invokeFileInUseInfoOnGUIThread(fileInUseDetected);

            //------------------------------------------------------------------
            //  The screens are made from the installer screen variables
            //------------------------------------------------------------------
            List<InstallerScreenVariable> screenvarlist = m_installProcessOwner.getVariablesOfType<InstallerScreenVariable>();

            //
            //  Make a list of all the screens making sure that their next
            //  and prev screens are set by sending them in teh constructor.
            //
            foreach (InstallerScreenVariable screenvar in screenvarlist)
            {
                // Screens are keyed by variable name. A duplicate name replaces the earlier
                // screen.
                m_installerScreenDict[screenvar.Name] = InstallerScreenFactory.CreateInstallerScreen(screenvar.Name, this, screenvar.Name, screenvar.PrevScreenName, screenvar.NextScreenName);
            }

            // These events come from a second launch of this program. They hide this window and
            // later close it.
            ApplicationEventMediator.EventMediator.Subscribe(ApplicationEventMediator.LaunchedSecondCopyOfSelfEvent, NotifyUserOfApplicationRelaunch);
            ApplicationEventMediator.EventMediator.Subscribe(ApplicationEventMediator.SecondCopyOfSelfWindowVisible, CloseUpdaterDialog);

            if (owner.getMode() == ApplicationMode.Install)
            {
                // In retry mode the welcome screen is skipped and the progress screen shows
                // directly.
                if (!ApplicationUtils.retryInstallMode())
                {
                    displayInstallerScreen(null, "WelcomeScreen",false);
                }
                else
                {
                    
                    displayInstallerScreen(null, "MsiInstallProgress", false);
                }
            }
            else
            {
                // Every mode other than Install starts at the uninstall/repair screen.
                displayInstallerScreen(null, "UninstallRepairScreen", false);
            }
        }

        #region IInstallerScreenOwner Members

        /// <summary>
        /// Get screen instance for the specified screen name.
        /// </summary>
        /// <param name="screenName">unique screen name</param>
        /// <returns></returns>
        public IInstallerScreen getScreenForName(string screenName)
        {
            InstallerScreen iScreen = null;

            // see if we have it
            try
            {
                // A missing name returns null rather than throwing.
                if (m_installerScreenDict.ContainsKey(screenName))
                {
                    iScreen = m_installerScreenDict[screenName];
                }
            }
            catch (KeyNotFoundException ex)
            {
                string msgTemplate = "Could not find screen {0}, error {1}";
                string formatMessage = string.Format(msgTemplate, screenName, ex.Message);

                ApplicationUtils.WriteLiteLog(formatMessage + Environment.NewLine + ex);
            }

            return iScreen;
        }

        /// <summary>
        /// Shows a floating info window when a reinstall variable is defined, telling the user that the computer needs to shut down.
        /// </summary>
        public void displayImpendingComputerShutdownMessage()
        {
            // The message is shown only when a REINSTALL variable exists.
            MsiInstallVariable reInstMsiVar = getInstallVariableForKey<MsiInstallVariable>("REINSTALL") as MsiInstallVariable;
            if (reInstMsiVar != null)
            {
                displayInfoWindowText("Computer shutdown", "The computer needs to shutdown to complete uninstall/repair process...");
            }
        }

        /// <summary>
        /// Asks the current window to show up.
        /// screenName should be the screen name specified in the 11screen xml.
        /// such as WelcomeScreen or DestinationScreen
        /// </summary>
        /// <param name="screenName">unique screen name</param>
        /// <param name="comeback">if true sets the prev screen to the sender screen</param>
        public void displayInstallerScreen(IInstallerScreen sender, string screenName, bool comeback)
        {
            // The UI controller only pays attention to requests from the current screen
            // This prevents screens from accessing other screens as backwards navigation in the process.
            if ((sender != null) && (sender != m_currentScreen))
                return;


            // An unknown screen name is silently ignored, and the current screen stays up.
            if (m_installerScreenDict.ContainsKey(screenName))
            {
                InstallerScreen newScreen = m_installerScreenDict[screenName];

                // Screen texts are tailored before display based on which product is running.
                // TtAppRunning is checked for "PER", then "BIZ", then "BOTH", and the first match
                // wins.
                if (screenName.Equals("TTAppDetectedScreen"))
                {
                    TTAppDetectedScreen installrunningdetectedScreen = newScreen as TTAppDetectedScreen;
                    if (ApplicationUtils.TtAppRunning.Contains("PER"))
                    {
                        installrunningdetectedScreen.SetInUseDescriptionText("To update TurboTax 2018, exit your TurboTax program, then select Next to continue.");
                        installrunningdetectedScreen.SetWelcomeText("TurboTax 2018 is Running");
                    }
                    else if (ApplicationUtils.TtAppRunning.Contains("BIZ"))
                    {
                        installrunningdetectedScreen.SetInUseDescriptionText("To update TurboTax Business 2018, exit your TurboTax program, then select Next to continue.");
                        installrunningdetectedScreen.SetWelcomeText("TurboTax Business 2018 is Running");
                    }
                    else if (ApplicationUtils.TtAppRunning.Contains("BOTH"))
                    {
                        installrunningdetectedScreen.SetInUseDescriptionText("To update TurboTax 2018, exit both TurboTax and TurboTax Business, then select Next to continue.");
                        installrunningdetectedScreen.SetWelcomeText("TurboTax and TurboTax Business 2018 are Running");
                    }
                }
                else if (screenName.Equals("SuperPatchSuccessScreen"))
                {
                    // Reboot wording is applied only when a reboot is pending. Otherwise the
                    // screen keeps its default text.
                    if (ApplicationUtils.RebootRequired)
                    {
                        SuperPatchSuccessScreen spScreen = newScreen as SuperPatchSuccessScreen;
                        spScreen.SetRebootText();
                    }
                }
                else if (screenName.Equals("UninstallCompleteScreen"))
                {
                    if (ApplicationUtils.RebootRequired)
                    {
                        UninstallCompleteScreen uninstCScreen = (newScreen as UninstallCompleteScreen);
                        uninstCScreen.SetRebootText();
                    }
                }
                else if (screenName.Equals("RepairCompleteScreen"))
                {
                    if (ApplicationUtils.RebootRequired)
                    {
                        RepairCompleteScreen repairCScreen = (newScreen as RepairCompleteScreen);
                        repairCScreen.SetRebootText();
                    }
                }

                try
                {
                    // With comeback set, the sender must not be null, because its name becomes the
                    // back target of the new screen.
                    if (comeback) newScreen.PrevScreenName = sender.ScreenName;
                    // Showing the screen that is already current does nothing, so its contents are
                    // not reloaded.
                    if (m_currentScreen != newScreen)
                    {
                        m_currentScreen = newScreen;
                        Trace.WriteLine("Current Installer Screen is " + m_currentScreen.ScreenName);
                        m_parentForm.setFrameCenterContents(newScreen);
                    }
                }
                catch (KeyNotFoundException ex)
                {
                    string msgTemplate = "Could not find screen {0}, error {1}";
                    string formatMessage = string.Format(msgTemplate, screenName, ex.Message);

                    ApplicationUtils.WriteLiteLog(formatMessage + Environment.NewLine + formatMessage);

                    displayRuntimeErrorMessageAndExit(formatMessage, "Installer UI Controller");
                }
                
            }
        }

        /// <summary>
        /// Displays the help topic for the specified screen name.
        /// </summary>
        /// <param name="screenName"></param>
        public void displayHelpTopicForScreen(IInstallerScreen sender, string screenName)
        {
            Trace.WriteLine("Display Help for " + screenName);
            MessageBox.Show("Display Help content for " + screenName + " screen", "TurboTax Installer Help");
        }
        /// <summary>
        /// Displays controlled exit screen to the window.
        /// 
        /// This method is fed with the name of the current screen incase the user brings up the 
        /// "Exit Setup" dialog while clicking on the close button [x] instead of the "Exit Setup" 
        /// button in the title bar. In this case the ExitScreen gets to know the prev screen as
        /// the current screen making sure, that the installation can continue where it was left.
        /// </summary>
        public void displayExitScreen(IInstallerScreen sender)
        {
            //
            // Do not allow the exit screen to bounce to itself
            //
            InstallerScreen exitScreen = m_installerScreenDict["ExitScreen"];
            // A null sender uses the current screen as the back target, so Exit returns to where
            // the user was.
            if (m_currentScreen != exitScreen)
            {
                if (sender != null)
                {
                    exitScreen.PrevScreenName = sender.ScreenName;
                    displayInstallerScreen(sender, "ExitScreen", false);
                }
                else
                {
                    exitScreen.PrevScreenName = m_currentScreen.ScreenName;
                    displayInstallerScreen(m_currentScreen, "ExitScreen", false);
                }
            }
        }

        public void displayRollbackScreen(InstallationError cause, bool displayHelpLink = false)
        {
            InstallErrorRollbackScreen iScreen = null;
            InstallCancelFinishScreen iScreen2 = null;

            // If either key is missing, both screens are rebuilt from fixed names. iScreen2 stays
            // null whenever the first lookup threw, so the fallback below creates it too.
            try
            {
                iScreen = m_installerScreenDict["InstallErrorRollbackScreen"] as InstallErrorRollbackScreen;
                iScreen2 = m_installerScreenDict["InstallCancelFinishScreen"] as InstallCancelFinishScreen;
            }
            catch (KeyNotFoundException kex)
            {
                ApplicationUtils.WriteLiteLog("Could not get the MSI error screen to show : " + kex);
                if (iScreen == null)
                {
                    iScreen = InstallerScreenFactory.CreateInstallerScreen("InstallErrorRollbackScreen", this, "InstallErrorRollbackScreen", "ExitScreen", "InstallCancelFinishScreen") as InstallErrorRollbackScreen;
                    m_installerScreenDict["InstallErrorRollbackScreen"] = iScreen;
                }
                if (iScreen2 == null)
                {
                    iScreen2 = InstallerScreenFactory.CreateInstallerScreen("InstallCancelFinishScreen", this, "InstallCancelFinishScreen", "ExitScreen", "ExitScreen") as InstallCancelFinishScreen;
                    m_installerScreenDict["InstallCancelFinishScreen"] = iScreen2;
                }
            }

            // If error is one of the special cases, exit with the actual error from the BootStrapper and enable restart problem reporter.
            if (cause.ErrorCode == 1603 || cause.ErrorCode == 1601 || cause.ErrorCode == 1605)
            {
                if (ApplicationUtils.isSwitchDefined("e"))
                {
                    // For the three retryable codes with the "e" switch, the bootstrapper's code
                    // is appended as digits rather than added. For example, 1603 followed by "2"
                    // gives 16032. Convert.ToInt32 throws if the joined text is not a number or
                    // exceeds Int32, and the checked cast throws on a negative result.
                    cause.ErrorCode = checked((uint)Convert.ToInt32(string.Format("{0}",cause.ErrorCode) + ApplicationUtils.getBootStrapperErrorCode()));
                }
            }

            // Both screens get the same cause here, so whichever one is shown later stays
            // consistent. The retry and exit texts below then override the labels only for the
            // special codes.
            iScreen.setErrorDescription(cause, displayHelpLink);
            iScreen2.setErrorDescription(cause, displayHelpLink);

            RuntimeVariable addfeaturevar = getInstallVariableForKey<RuntimeVariable>("ADDFEATURE") as RuntimeVariable;

            // In add-feature mode "2", and during uninstall, the cancel-finish screen is shown
            // instead. That screen has no back navigation, so the retry wording is never applied
            // there.
            if ((addfeaturevar != null && addfeaturevar.Value.ToString() == "2") || (m_installProcessOwner.getMode() == ApplicationMode.Uninstall))
            {
                displayInstallerScreen(m_currentScreen, "InstallCancelFinishScreen", false);
                return;   //  no back button for these screens.
            }


            // Here is where we deal with the special cases.
            if (cause.ErrorCode == 1601 || cause.ErrorCode == 1603 || cause.ErrorCode == 1605)
            {
                // Retry unless command line switch is not there
                if (!ApplicationUtils.isSwitchDefined("n"))
                {
                    // Marking the error as handled stops the problem reporter further down, and in
                    // displayRuntimeErrorMessageAndExit, from showing a second report for the same
                    // failure. The restart flag is read back through RestartBootstrapper.
                    ProblemReporter.ErrorHandled = true;
                    m_restartBootstrapper = true;
                    iScreen.setMessageLabel("Oops!  We need to try the install again.");
                    iScreen.setErrorDescription("Software installations can sometimes hit a snag (it wasn't us, we promise).  Try Again and we'll see if we can fix the problem.");
                    iScreen.setCodeLabel(cause.ErrorCode, cause.ErrorDescription);
                    iScreen.setExitButtonLabel("Try Again");
                    iScreen.hideWarningIcon();

                    iScreen2.setMessageLabel("Oops!  We need to try the install again.");
                    iScreen2.setErrorDescription("Software installations can sometimes hit a snag (it wasn't us, we promise).  Try Again and we'll see if we can fix the problem.");
                    iScreen2.setCodeLabel(cause.ErrorCode, cause.ErrorDescription);
                    iScreen2.setExitButtonLabel("Try Again");
                    iScreen2.hideWarningIcon();

                    displayInstallerScreen(m_currentScreen, "InstallErrorRollbackScreen", false);
                    return;
                }
            }

            if (cause.ErrorCode == 1601 || cause.ErrorCode == 1603 || cause.ErrorCode == 1605)
            {
                iScreen.setMessageLabel("Arrgh!  There's still a problem with the install.");
                iScreen.setErrorDescription("We tried to resolve the issue but it looks there's still a glitch.  See our support page for more info.");
                iScreen.setCodeLabel(cause.ErrorCode, cause.ErrorDescription);
                iScreen.setExitButtonLabel("Exit");

                iScreen2.setMessageLabel("Arrgh!  There's still a problem with the install.");
                iScreen2.setErrorDescription("We tried to resolve the issue but it looks there's still a glitch.  See our support page for more info.");
                iScreen2.setCodeLabel(cause.ErrorCode, cause.ErrorDescription);
                iScreen2.setExitButtonLabel("Exit");

            }

            displayInstallerScreen(m_currentScreen, "InstallErrorRollbackScreen", false);



            // The problem report is shown after the rollback screen is displayed, so it appears
            // over that screen. It is skipped when an earlier step already handled the error.
            if (!ProblemReporter.ErrorHandled)
            {

                Exception ex = new Exception(cause.ErrorDetails);
                ProblemReporter problemReporter = new ProblemReporter((int)cause.ErrorCode, ex, m_installProcessOwner);
                problemReporter.SetMessage(cause.ErrorDescription);
                problemReporter.ShowDialogCheckForSolution();

            }

        }

        /// <summary>
        /// Shows an error message to the user in the installer's error dialog.
        /// </summary>
        /// <param name="error"> Text for the error</param>
        /// <param name="caption">Text for the label of the dialog box</param>
        public void displayErrorMessage(string error, string caption)
        {
            string errorMsg = "Error Occurred: " + error;
            Trace.WriteLine(errorMsg);
            CustomErrorMessageBox errDlg =
                new CustomErrorMessageBox(m_parentForm, caption, error, null);
            errDlg.ShowDialog(m_parentForm);
        }

        public void displayWarningMessage(string warning, string caption)
        {
            string warningMsg = "Warning Occurred: " + warning;
            Trace.WriteLine(warningMsg);
            CustomErrorMessageBox errDlg =
                new CustomErrorMessageBox(m_parentForm, caption, warning, null, null, MessageBoxType.WARNING);
            errDlg.ShowDialog(m_parentForm);

        }

        public void displayRebootMessage(string msg, string detail1, string detail2, string caption, ref bool reboot)
        {
            CustomErrorMessageBox errDlg = null;
            // Invoke blocks until the delegate finishes. The modal dialog is therefore closed
            // before the next statement reads the user's choice from errDlg, which is assigned
            // only inside the delegate.
            m_parentForm.Invoke(
                (MethodInvoker)delegate()
                                  {
                                      string warningMsg2 = "Warning Occurred: " + msg;
                                      Trace.WriteLine(warningMsg2);

                                      errDlg =
                                          new CustomErrorMessageBox(m_parentForm, caption, msg, detail1, detail2,
                                                                    MessageBoxType.REBOOT);
                                      errDlg.ShowDialog(m_parentForm);
                                  });
            // The reboot choice is returned through the ref parameter.
            reboot = errDlg.RebootNow();
        }

        public void displayYesNoMessage(string message, string caption, out bool yes)
        {
            // Any answer other than Yes, including closing the box, counts as No.
            yes = false;

            DialogResult result = MessageBox.Show(message, caption, MessageBoxButtons.YesNo);
            yes = (result == DialogResult.Yes);
        }

        /// <summary>
        /// Shows a warning for 'non-controlled' error. Installer would will exit after showing the dialog.
        /// </summary>
        /// <param name="error"></param>
        /// <param name="caption"></param>
        public void displayRuntimeErrorMessageAndExit(string error, string caption)
        {
            string errorMsg = "Error Occurred: " + error;
            Trace.WriteLine(errorMsg);
            if (!ProblemReporter.ErrorHandled)
            {
                Exception ex = new Exception(caption);
                ProblemReporter problemReporter = new ProblemReporter(ex, m_installProcessOwner);
                problemReporter.SetMessage(error);
                problemReporter.ShowDialogCheckForSolution();
                // The UI exits only when the problem reporter was shown here. An already handled
                // error leaves it running.
                exitUI(true);
            }
        }

        #endregion

        /// <summary>
        /// Sets UI application render mode
        /// </summary>
        /// <param name="useCompat"></param>
        /// http://msdn.microsoft.com/en-us/library/system.windows.forms.application.setcompatibletextrenderingdefault.aspx
        public static void setUIRenderingMode(bool useCompat)
        {
            try
            {
                // Both calls must run before the first window is created. Later calls throw
                // InvalidOperationException, which is logged and ignored, so calling this from
                // several entry points is harmless.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(useCompat);
            }
            catch (InvalidOperationException ex)
            {
                ApplicationUtils.WriteLiteLog(string.Format("UI Controller: Rendering mode colled twice {0}", ex));
            }
        }


        //---------------------------------------------------------------------------
        // Shows a runtime error through the problem reporter and exits the application.
        //---------------------------------------------------------------------------

        public static void ShowRuntimeErrorMessageBoxAndExit(IInstallController owner, string error, string caption, int? errorCode = null)
        {
            setUIRenderingMode(true);

            string errorMsg = "Error Occurred: " + error;
            Trace.WriteLine(errorMsg);
            // When the error is already handled, no dialog appears and the application does not
            // exit from here.
            if (!ProblemReporter.ErrorHandled)
            {
                Exception ex = new Exception(error);
                ProblemReporter problemReporter = 
                    errorCode.HasValue ? 
                    new ProblemReporter(errorCode.Value, ex, owner) : 
                    new ProblemReporter(ex, owner);

                problemReporter.SetMessage(error);
                problemReporter.ShowDialogCheckForSolution();

                // Without an owner, Windows Forms is asked to exit directly.
                if (owner != null)
                    owner.ExitApplication();
                else
                {
                    Application.Exit();
                }

            }
        }

        public static bool ShowMultipleInstanceDetectionDialog(IInstallController owner)
        {
            bool tryAgain = false;

            setUIRenderingMode(true);

            // PRODUCTCLASS must be defined. Any value other than "BIZ" gets the standard product
            // name.
            RuntimeVariable prodClassVar = owner.getInstallVariableForKey<RuntimeVariable>("PRODUCTCLASS") as RuntimeVariable;

            MultipleInstanceDetectedDialog muldlg = null;

            if (prodClassVar.Value.ToString() == "BIZ")
            {
                muldlg = new MultipleInstanceDetectedDialog("TurboTax Business 2018");
            }
            else
            {
                muldlg = new MultipleInstanceDetectedDialog("TurboTax 2018");
            }

            muldlg.ShowDialog(null);

            DialogResult result = muldlg.DialogResult;
            // Only Retry asks the caller to try again. Any other close returns false.
            if (result == DialogResult.Retry)
            {
                tryAgain = true;
            }
            return tryAgain;
        }

        //---------------------------------------------------------------------------
        // The "TT Installer may be corrupt" is shown to the user when it is 
        // determined that the installer MSIs are corrupt
        //---------------------------------------------------------------------------
        public static void ShowInvalidMSIErrorMessage(IInstallController owner)
        {
            setUIRenderingMode(true);

            // The media counts as a download only if a "Download" variable is defined. Otherwise
            // it is treated as CD.
            ProductType mediatype = owner.isInstallVariableDefined("Download") ? ProductType.Download : ProductType.CD ;

            ErrorMessageWithLink justSayNoDlg = null;

            string faqDownloadAgain = ConfigurationManager.AppSettings["FAQ_DownloadAgain"];
            string faqReplaceCorrupCd = ConfigurationManager.AppSettings["FAQ_ReplaceCorruptCD"];

            // Missing FAQ settings become empty links, so the dialog still receives a string.
            faqDownloadAgain = faqDownloadAgain ?? String.Empty;
            faqReplaceCorrupCd = faqReplaceCorrupCd ?? String.Empty;

            if (mediatype == ProductType.CD)
            {
                // Without a network the customer must connect to the internet or replace the CD
                if (!InstallRuntimeDataSource.IsNetworkAvailable)
                {
                    justSayNoDlg = new ErrorMessageWithLink("TurboTax CD appears to be damaged. To resolve the issue, PC needs to be connected to internet. Please either connect to internet or replace damaged CD.", faqReplaceCorrupCd);
                }
                else
                {
                    justSayNoDlg = new ErrorMessageWithLink("TurboTax CD appears to be damaged. To install TurboTax, you'll need to replace damaged CD.", faqReplaceCorrupCd);
                }
            }
            else if (mediatype == ProductType.Download)
            {
                justSayNoDlg = new ErrorMessageWithLink("TurboTax download appears to be corrupt. Please download TurboTax again.", faqDownloadAgain);
            }

            justSayNoDlg.ShowDialog(null);
        }

        private enum ProductType
        {
            CD = 0,
            Download = 1,
        }

        public static void ShowInvalidSetupErrorMessage(IInstallController owner)
        {
            setUIRenderingMode(true);

            ProductType mediatype = owner.isInstallVariableDefined("Download") ? ProductType.Download : ProductType.CD;

            InvalidSetupDetectedDialog invalidSetupDlg = new InvalidSetupDetectedDialog();
            switch (mediatype)
            {
                case ProductType.CD:
                    {
                        invalidSetupDlg.ShowCDErrorControls(true);
                        invalidSetupDlg.ShowDownloadControls(false);
                    }
                    break;
                case ProductType.Download:
                    {
                        invalidSetupDlg.ShowCDErrorControls(false);
                        invalidSetupDlg.ShowDownloadControls(true);
                    }
                    break;
            }
            invalidSetupDlg.ShowDialog(null);
        }

        public string getAlternateScreenFromOwner(string original)
        {
            // During a manual update, the destination screen is replaced by the call-for-CD
            // screen. It is created on demand if the definitions lack it.
            if (ApplicationUtils.UpdateType == ApplicationUtils.UPDATE_TYPE.Manual && original == "DestinationFolder")
            {
                InstallerScreen cfcScreen = null;
                try
                {
                    cfcScreen = m_installerScreenDict["CallForCDScreen"] ;
                }
                catch(KeyNotFoundException kex)
                {
                    ApplicationUtils.WriteLiteLog(string.Format("Call for CD screen requested {0}",kex));
                    m_installerScreenDict["CallForCDScreen"] = InstallerScreenFactory.CreateInstallerScreen("CallForCDScreen", this, "CallForCDScreen", "UpdateOptionsScreen", "DestinationFolder");
                }

                return "CallForCDScreen";
            }
            // Every other request is passed to the owner.
            return m_installProcessOwner.getAlternateScreenFromOwner(original);
        }
        //---------------------------------------------------------------------------
        //  This is the GUI Thread and drives the installer : IMPORTANT
        //---------------------------------------------------------------------------
        public void runUI()
        {
            // This blocks the calling thread and runs the message loop until the parent form
            // closes.
            System.Windows.Forms.Application.Run(m_parentForm);
        }

        public void exitUI(bool force)
        {
            // The parent form's thread performs the close, so this may be called from worker
            // threads.
            m_parentForm.Invoke(
                (MethodInvoker)delegate()
                                  {
                                      if (force || m_installProcessOwner.isOkToQuitApplication())
                                      {
                                          m_parentForm.prepareFormForClosing();
                                          m_parentForm.Close();
                                          m_installProcessOwner.ExitApplication();
                                      }
                                      else
                                      {
                                          displayExitScreen(m_currentScreen);
                                      }
                                  });
        }

        //---------------------------------------------------------------------------
        // This method will trigger the Installation process. 
        // The progress bar maximum is set from the package count and the [X] close
        // button is hidden while the install runs.
        //---------------------------------------------------------------------------

        public void startInstallProcess()
        {
            // While the install runs, the close handler shows a wait message instead of the exit
            // screen.
            m_installInProgress = true;

            Trace.WriteLine("UI Controller: Start Install Process");
            Trace.WriteLine("Current Installer Screen is " + m_currentScreen.ScreenName);

            //------------------------------------------------------------------
            // Get the package count. Guard against 0 packages to install.
            //------------------------------------------------------------------
            int count = 0;
            RuntimeVariable msiCountVar = getInstallVariableForKey<RuntimeVariable>("MSIPACKAGECOUNT") as RuntimeVariable;
            // The unboxing cast needs MSIPACKAGECOUNT to hold an int. A missing variable stops the
            // method at this point.
            count = (int)msiCountVar.Value;

            RuntimeVariable addfeaturevar = getInstallVariableForKey<RuntimeVariable>("ADDFEATURE") as RuntimeVariable;
            // A missing ADDFEATURE variable counts as mode "0". Mode "2" looks for the bar on the
            // current screen instead of the parent form.
            if (addfeaturevar == null || addfeaturevar.Value.ToString() == "0")
            {
                // Only the parent form is searched here. The repair bar is tried only when no
                // install bar exists.
                HBProgressBar pb = m_parentForm.getControlWithTag("Progress Bar") as HBProgressBar;
                if (pb != null && count > 0)
                {
                    Trace.WriteLine("Max Value of Progress Bar is " + 100 * count);
                    // Add Extra Characters so that Progress Bar will show 100% after test
                    pb.MaxValue = (100 * count) + 5;
                }


                if (pb == null)
                {
                    pb = m_parentForm.getControlWithTag("Repair Progress Bar") as HBProgressBar;

                    if (pb != null && count > 0)
                    {
                        Trace.WriteLine("Max Value of Repair Progress Bar is " + 100 * count);
                        // The repair bar gets no extra units, so it can reach full on the last
                        // package.
                        pb.MaxValue = 100 * count;
                    }
                }
            }
            else if (addfeaturevar.Value.ToString() == "2" && count > 0)
            {
                HBProgressBar pb;
                pb = m_currentScreen.getControlWithTag(null, "Progress Bar") as HBProgressBar;

                if (pb != null)
                {
                    Trace.WriteLine("Max Value of SuperPatch Updater Progress Bar is " + 100 * count);
                    // Add Extra Characters so that Progress Bar will show 100% after test
                    pb.MaxValue = (100 * count) + 5;
                }

                if (pb == null)
                {
                    pb = m_currentScreen.getControlWithTag(null, "Repair Progress Bar") as HBProgressBar;
                    if (pb != null && count > 0)
                    {
                        Trace.WriteLine("Max Value of Repair Progress Bar is " + 100 * count);
                        pb.MaxValue = 100 * count;
                    }
                }
            }

            // Cannot close the form now. Need to hide the [X] close button.
            m_parentForm.toggleFormCloseButton(false);
            m_installProcessOwner.startInstallProcess();
        }

        //---------------------------------------------------------------------------
        // This method will trigger the Unnstallation process. 
        //---------------------------------------------------------------------------

        public void startUninstallProcess()
        {
            m_installInProgress = true;

            Trace.WriteLine("UI Controller: Start Uninstall Process");
            Trace.WriteLine("Current Installer Screen is " + m_currentScreen.ScreenName);

            //------------------------------------------------------------------
            // Get the package count. Guard against 0 packages to install.
            //------------------------------------------------------------------
            int count = 0;
            RuntimeVariable msiCountVar = getInstallVariableForKey<RuntimeVariable>("MSIPACKAGECOUNT") as RuntimeVariable;
            count = (int)msiCountVar.Value;

            HBProgressBar pb;
            pb = m_currentScreen.getControlWithTag(null, "RollbackProgress") as HBProgressBar;

            if (pb == null)
            {
                // This is Not a form find the form
                Control ownerForm = m_currentScreen.getControlWithTag(null, "ScreenContentPanel");

                pb = m_currentScreen.getControlWithTag(ownerForm, "RollbackProgress") as HBProgressBar;
            }

            if (pb != null && count > 0)
            {
                Trace.WriteLine("Max Value of Uninstall Progress Bar is " + 100 * count);
                pb.MaxValue = 100 * count;
            }

            // Cannot close the form now. Need to hide the [X] close button.
            m_parentForm.toggleFormCloseButton(false);
            m_installProcessOwner.startUninstallProcess();
        }

        //---------------------------------------------------------------------------
        // This is the callback that is used when the install process ends.
        //---------------------------------------------------------------------------

        public void installProcessFinished(object obj, EventArgs args)
        {
            // Can close the form now
            m_parentForm.toggleFormCloseButton(true);
            m_installInProgress = false;
            // After the process ends, the next close request passes the closing check without
            // confirmation.
            ForceClose = true;

            m_installProcessOwner.installProcessFinished(obj,args);

        }

        

        //---------------------------------------------------------------------------
        // This method will cancel the installation/rollback process. This method will also show the dialog box
        //  to confirm weheter the user really wants to cancel the process
        //---------------------------------------------------------------------------

        public void cancelInstallProcess()
        {

            Trace.WriteLine("UI Controller: Cancel Install Process");

            bool yes = false;
            displayYesNoMessage("Are you sure you want to cancel the installation?", "Cancel Install", out yes);

            if (yes)
            {
                // The key must exist, or the indexer throws.
                InstallerScreen rollbackScreen = m_installerScreenDict["MsiInstallRollbackScreen"];
                ProgressBar pb = rollbackScreen.getControlWithTag(null, "RollbackProgress") as ProgressBar;

                //
                //  kludge the Max value to be the value of installedItems
                //
                if (pb != null)
                {
                    Trace.WriteLine("Max Value of Rollback Progress Bar is " + 100 * (m_installProcessOwner.itemsInstalled() + 1));
                    // The maximum is sized from the items already installed plus one, and the bar
                    // starts full so rollback can count down. For example, 2 items give 300.
                    pb.Maximum = 100 * (m_installProcessOwner.itemsInstalled() + 1);
                    pb.Value = pb.Maximum;
                }

                //
                // update the screen
                //
                displayInstallerScreen(null, "MsiInstallRollbackScreen", false);

                m_installProcessOwner.cancelInstallProcess();

            }
        }

        //---------------------------------------------------------------------------
        //
        // This method tells whether an install variable is defined for the key.
        //---------------------------------------------------------------------------
        public bool isInstallVariableDefined(string key)
        {
            return m_installProcessOwner.isInstallVariableDefined(key);
        }
        //
        // Accessor for m_restartBootstrapper
        //
        public bool RestartBootstrapper()
        {
            return m_restartBootstrapper;
        }

        //---------------------------------------------------------------------------
        // This method provides IInstallerDataDictionary methods
        //---------------------------------------------------------------------------

        public InstallVariable getInstallVariableForKey<T>(string key) where T : InstallVariable
        {
            return ((IInstallerDataDictionary)m_installProcessOwner).getInstallVariableForKey<T>(key);
        }

        public void setInstallVariableForKey(string key, InstallVariable var)
        {
            m_installProcessOwner.setInstallVariableForKey(key,var);
        }

        public List<T> getVariablesOfType<T>() where T : InstallVariable
        {
            return ((IInstallerDataDictionary)m_installProcessOwner).getVariablesOfType<T>();
        }

        private delegate void invokeProgressOnGUIThread(object sender, MsiProgressChangedEventArgs arg);
        private delegate void invokeFileInUseInfoOnGUIThread(object sender, FilesInUseDetectedEventArgs arg);

        private void updateProgressOnGUIThread(object sender, MsiProgressChangedEventArgs arg)
        {
            //---------------------------------------------------------------------------
            // This is a common callback method used for install and rollback progress.
            //---------------------------------------------------------------------------
            if (arg.Direction == InstallProgressChangedEventArgs.ProgressDirection.Forward)
            {
                Trace.WriteLine("UI Controller: Progress Forward Dialog  " + arg.ProgressPercentage);

                // Screens that do not implement IInstallProcessOwner get no progress text. Their
                // bar is still checked below.
                IInstallProcessOwner installProcessOwner = m_currentScreen as IInstallProcessOwner;

                if (installProcessOwner != null)
                {
                    installProcessOwner.installProgressChanged(sender, arg);
                }
                HBProgressBar pb;
                pb = m_currentScreen.getControlWithTag(null, "Progress Bar") as HBProgressBar;

                // Reaching the bar's maximum marks the operation as finished. This lets the close
                // handler offer the exit screen instead of the wait message.
                if (pb != null && pb.Value >= pb.MaxValue)
                {
                    m_installInProgress = false;
                }
            }
            else if (arg.Direction == InstallProgressChangedEventArgs.ProgressDirection.Backward)
            {
                Trace.WriteLine("UI Controller: Progress Rollback Dialog  " + arg.ProgressPercentage);
                IInstallProcessOwner installProcessOwner = m_currentScreen as IInstallProcessOwner;

                if (installProcessOwner != null)
                {
                    installProcessOwner.installProgressChanged(sender, arg);
                }
                HBProgressBar pb;
                pb = m_currentScreen.getControlWithTag(null, "RollbackProgress") as HBProgressBar;

                if (pb != null && pb.Value >= pb.MaxValue)
                {
                    m_installInProgress = false;
                }
            }
        }

        /// <summary>
        ///  This mehtod is the main driving method for showing the progress of the install/uninstall OR
        ///  the rollback process. The progress is passed to the current screen on the GUI thread.
        /// </summary>
        /// <param name="obj"> this points to the object invoking the call back</param>
        /// <param name="arg"> contents the progress message from the callback</param>
        public void installProgressChanged(object obj, MsiProgressChangedEventArgs arg)
        {
            // If we are on the GUI thread just call the progress routine - if not invoke on GUI thread
            if (m_parentForm.InvokeRequired)
            {
                // Invoke is synchronous, so the worker thread waits until the screen has been
                // updated.
                m_parentForm.Invoke(m_progressUpdateDelegate, obj, arg);
            }
            else
            {
                updateProgressOnGUIThread(obj, arg);
            }
        }

        //---------------------------------------------------------------------------
        // Can't install while a Browser or other angent is using turbotax
        //---------------------------------------------------------------------------
        private void fileInUseDetected(object sender, FilesInUseDetectedEventArgs arg)
        {
            Trace.WriteLine("Can't install, file is in use by other processes");
            // The file-in-use notice always goes to the install progress screen, whichever screen
            // is current. Nothing is shown if that screen is absent.
            IInstallProcessOwner installProcessOwner = m_installerScreenDict["MsiInstallProgress"] as IInstallProcessOwner;
            if (installProcessOwner != null)
            {
                installProcessOwner.installFilesInUseDetected(sender, arg);
            }
        }

        public bool checkIfAllMSIsInstalled()
        {
            return m_installProcessOwner.checkIfAllMSIsInstalled();
        }

        //---------------------------------------------------------------------------
        // This method gets called on the arrival of the FilesInUse Event
        // and passes it on to the install progress screen
        //---------------------------------------------------------------------------
        public void installFilesInUseDetected(object sender, FilesInUseDetectedEventArgs e)
        {
            // If we are on the GUI thread just call the rooutine - if not invoke on GUI thread
            if (m_parentForm.InvokeRequired)
            {
                // The notice is marshalled synchronously to the GUI thread, like progress.
                m_parentForm.Invoke(m_fileInUseDelegate, sender, e);
            }
            else
            {
                fileInUseDetected(sender, e);
            }
        }

        public InstallerParentForm ParentWindow
        {
            get { return m_parentForm; }
        }

        public void formClosingButton_Clicked(object sender, FormClosingEventArgs e)
        {


            // form is OK to close this time, make sure we allow one shot;
            if (!ForceClose)
            {
                e.Cancel = true;
                if (m_installInProgress)
                {
                    ApplicationMode offlineMode = m_installProcessOwner.getMode();
                    // Any mode other than Install gets the uninstalling wording.
                    if (offlineMode == ApplicationMode.Install)
                        displayErrorMessage("Wait a sec... TurboTax is still installing on your computer.\n\nWe need a little time to finish this up.", "Caution");
                    else
                        displayErrorMessage("Wait a sec... TurboTax is still uninstalling from your computer.\n\nWe need a little time to finish this up.", "Caution");

                    return;
                }

                displayExitScreen(m_currentScreen);
                ForceClose = true;
            }
            
        }

        //---------------------------------------------------------------------------
        // Exits the UI when the form is allowed to close.
        //---------------------------------------------------------------------------

        public void formCloseButton_Clicked(object sender, FormClosingEventArgs e)
        {
            // Closing through the form never restarts the bootstrapper, even after a retry was
            // offered.
            m_restartBootstrapper = false;
            if (ForceClose)
                exitUI(true);
        }

        public void displayInfoWindow(string title, string contentPath)
        {
            // Determine if we are creating a new one
            bool createNew = true;

            // Floaters are keyed by title. A visible window with the same title is reused, while a
            // closed or hidden one is replaced.
            if (m_floaters.ContainsKey(title))
            {
                Form floater = m_floaters[title];
                if (floater == null || !floater.Visible)
                {
                    createNew = true;
                }
                else
                {
                    createNew = false;
                }
            }

            // if, this particular floating window didn't already exist - go ahead and create it
            if (createNew)
            {
                FloatingInfoWindow infoWindow = new FloatingInfoWindow(m_parentForm);
                infoWindow.SetTitleAndContent(title, contentPath);
                infoWindow.Show();
                m_floaters[title] = infoWindow;

            }

        }

        public void displayInfoWindowText(string title, string text)
        {
            // Determine if we are creating a new one
            bool createNew = true;

            if (m_floaters.ContainsKey(title))
            {
                System.Windows.Forms.Form floater = m_floaters[title];
                if (floater == null || !floater.Visible)
                {
                    createNew = true;
                }
                else
                {
                    createNew = false;
                }
            }

            // if, this particular floating window didn't already exist - go ahead and create it
            if (createNew)
            {
                FloatingInfoWindow infoWindow = new FloatingInfoWindow(m_parentForm);
                infoWindow.SetTitleAndContentText(title, text);
                infoWindow.Show();
                m_floaters[title] = infoWindow;

            }
        }

        //---------------------------------------------------------------------------
        // When the Clickonce manifest is altered - then on next invocation clickonce
        // relaunches us.  We need to let customers know
        //---------------------------------------------------------------------------
        void NotifyUserOfApplicationRelaunch(object sender, EventArgs args)
        {
            // The main form is hidden, and allowed to close, before the updater dialog appears.
            // This lets the relaunched copy take over.
            ParentWindow.toggleFormCloseButton(true);
            m_parentForm.prepareFormForClosing();
            m_parentForm.Hide();

            InstallerUpdaterAnimationDialog updateDlg = new InstallerUpdaterAnimationDialog(null, "Product Updater", "Applying Updates to the Installer", null);

            // Add throws if an "Updater" entry already exists, so a second relaunch notice in the
            // same run fails here.
            m_floaters.Add("Updater", updateDlg);

            updateDlg.Show();
        }

        void CloseUpdaterDialog(object sender, EventArgs args)
        {
            if (m_floaters.ContainsKey("Updater"))
            {
                // Pending messages are processed and the dialog stays up one second before it
                // closes and the UI is forced to exit.
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(1000);
                m_floaters["Updater"].Close();
                // Force the application Exit, so bootstrapper can launch
                exitUI(true);
            }
        }

        IInstallController m_installProcessOwner;
        internal InstallerParentForm m_parentForm;
        internal System.Collections.Generic.Dictionary<string, InstallerScreen> m_installerScreenDict;
        internal InstallerScreen m_currentScreen;
        bool m_installInProgress;
        bool m_restartBootstrapper;

        internal System.Collections.Generic.Dictionary<string, System.Windows.Forms.Form> m_floaters;

        bool m_forceClose;
        public bool ForceClose
        {
            get
            {
                return m_forceClose;
            }
            set
            {
                m_forceClose = value;
            }
        }

        // delegate for GUI thread
        invokeProgressOnGUIThread m_progressUpdateDelegate;
        invokeFileInUseInfoOnGUIThread m_fileInUseDelegate;

    }
}
