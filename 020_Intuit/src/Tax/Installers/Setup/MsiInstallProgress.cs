/*
 * A setup screen that shows MSI install progress on controls owned by the parent window, then
 * offers to launch the installed program. Its Load handler starts a 400 ms timer that animates
 * trailing dots on the parent's "Tick Count Text Label", then calls startInstallProcess, which
 * resets the parent's progress bar and hands control to the owner. The owner reports progress back
 * through installProgressChanged, which clamps the bar, changes the label from preparing to
 * installing, and calls installProcessFinished once the bar is within 5 of its maximum. That
 * method turns the close button back on, calls a non-elevated process helper and reveals the
 * launch button, whose click runs the program and exits the UI.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Intuit.Jalrato.Esd.Core.Specific.Installation;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Class designed to display the install progress (Visual Element). Delegates to the controller to track the install progress and act accordingly
    /// based on the tracking results (progress changed, user decided to cancel the installation, etc)
    /// </summary>
    public class MsiInstallProgress : InstallerScreen, IInstallProcessOwner
    {
        /// <summary>
        /// Not created here: the constructor fetches it from the parent window by the tag "Progress
        /// Bar", so every update draws on the parent form's control.
        /// </summary>
        private HBProgressBar m_installProgressBar;
        /// <summary>
        /// Created only in progressScreenLoaded, so it is null until Load fires, which is why
        /// progressScreenParent_Changed checks it first.
        /// </summary>
        private System.Windows.Forms.Timer m_backticks;

        /// <summary>
        /// Parsed from the TTMSISIZE install variable in the constructor; it stays 0 when that
        /// variable's value is not a string.
        /// </summary>
        private readonly int m_totalInstallSize;

        /// <summary>
        /// Designer container disposed in Dispose; m_screenTransitionTimer is created inside it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label m_currentInstallItemLabel;

        /// <summary>
        /// When transitionToNextScreen is attached to its Tick, it fires once, because the handler
        /// unhooks itself and stops the timer that raised it.
        /// </summary>
        private System.Windows.Forms.Timer m_screenTransitionTimer;

        /// <summary>
        /// Hidden until installProcessFinished shows it; its click runs launchButton_Clicked.
        /// </summary>
        private BitmapButton m_launchButton;

        private Label m_confidenceMessageLabel;
        private PictureBox m_picture1;
        /// <summary>
        /// Two columns and 16 rows: icons sit in column 0 spanning three rows, and the text labels
        /// of rows a to d sit in column 1 beside them.
        /// </summary>
        private DoubleBufferedTableLayoutPanel m_LastPageTableLayoutPanel;
        private Intuit.Tax.Installers.Setup.Controllers.LabelBold m_rowa1;
        private Intuit.Tax.Installers.Setup.Controllers.LabelBold m_rowa2;
        private Label label1;
        private Intuit.Tax.Installers.Setup.Controllers.LabelBold m_rowa3;
        private PictureBox m_picture4;
        private PictureBox m_picture2;
        private PictureBox m_picture3;
        private Intuit.Tax.Installers.Setup.Controllers.LabelBold m_rowb2;
        private Intuit.Tax.Installers.Setup.Controllers.LabelBold m_rowc2;
        private Intuit.Tax.Installers.Setup.Controllers.LabelBold m_rowc1;
        private Intuit.Tax.Installers.Setup.Controllers.LabelBold m_rowb1;
        private Intuit.Tax.Installers.Setup.Controllers.LabelBold m_rowd1;
        private Intuit.Tax.Installers.Setup.Controllers.LabelBold m_rowd2;
        private Intuit.Tax.Installers.Setup.Controllers.LabelBold m_rowb3;

        #region Standard UI Methods & Private Utilities
        /// <summary>
        /// The base constructor stores the owner, this screen's name and the names of its previous
        /// and next screens.
        /// </summary>
        public MsiInstallProgress(IInstallerScreenOwner owner, string name, string prev, string next):base(owner, name, prev, next)
        {
            // Must run first, because the row labels and pictures rewritten below only exist after
            // it.
            InitializeComponent();

            RuntimeVariable jalvaviavar = Owner.getInstallVariableForKey<RuntimeVariable>("JALVAVIA") as RuntimeVariable;

            MsiInstallVariable appinstallvar = Owner.getInstallVariableForKey<MsiInstallVariable>("TTAPPHOME") as MsiInstallVariable;
            RuntimeVariable productclassifier = Owner.getInstallVariableForKey<RuntimeVariable>("PRODUCTCLASS") as RuntimeVariable;

            try
            {
                // The alternate texts apply only when TTAPPHOME exists and PRODUCTCLASS reads
                // "BIZ"; in every other case the designer texts and images stay.
                if (appinstallvar != null && productclassifier.Value.ToString() == "BIZ")
                {

                    m_rowa1.Text = "You don't need any tax knowledge.|We do the hard work for you. We guide you";
                    m_rowa2.Text = "step by step with simple questions you know the answers to, so you can be confident";
                    m_rowa3.Text = "your taxes are done right.";

                    // Rows b1 and b3 are hidden, so b2 alone carries the accuracy line.
                    m_rowb1.Visible = false;
                   
                    m_rowb2.Text = "100% accurate.|Our calculations are guaranteed to be accurate.";
                    m_rowb3.Visible = false;

                    // Pic2 and Pic3 re-arranged.
                    m_picture2.Size = new System.Drawing.Size(57, 57);
                    // Picture 2 takes the 57x57 accuracy image and picture 3 shrinks to 51x51,
                    // with margins shifted to keep both aligned with their rows.
                    m_picture2.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
                    m_picture2.Image = global::Intuit.Tax.Installers.Setup.Properties.Resources.intgfx_accuracy_guaranteed_w57_h57;
                    
                    m_picture3.Size = new System.Drawing.Size(51, 51);
                    m_picture3.Margin = new System.Windows.Forms.Padding(6, 7, 0, 0);

                    // With cloud saving enabled, rows c and d show two separate points; otherwise
                    // row c takes the industry text and row d is hidden together with its icon.
                    if (ApplicationUtils.IsBizSaveToCloudEnabled())
                    {
                        m_rowc1.Text = "Choose where to store your tax return.|Save it on your computer, plus you have " ;
                        m_rowc2.Text = "the option to keep a backup securely stored online in your private TurboTax account.";
                        m_picture3.Image = global::Intuit.Tax.Installers.Setup.Properties.Resources.intgfx_payment_lock;

                        m_rowd1.Text = "Industry Specific deductions.|No matter what kind of business you own,";
                        m_rowd2.Text = "we’ll help you get the maximum tax savings.";
                        m_picture4.Image = global::Intuit.Tax.Installers.Setup.Properties.Resources.intgfx_landing_income_other;
                    }
                    else
                    {
                        m_rowc1.Text = "Industry Specific deductions.|No matter what kind of business you own,";
                        m_rowc2.Text = "we’ll help you get the maximum tax savings.";
                        m_picture3.Image = global::Intuit.Tax.Installers.Setup.Properties.Resources.intgfx_landing_income_other;

                        m_rowd1.Visible = false;
                        m_rowd2.Visible = false;
                        m_picture4.Visible = false;
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception while adjusting the rows is only logged, so construction still
                // goes on to set up the buttons and the progress bar.
                ApplicationUtils.WriteLiteLog("Exception occured during adjusting picture-3 and 3rd row. - " + ex);
            }

                // Next, Back and Cancel are each passed with false while the install runs, and the
                // launch button is hidden too; only installProcessFinished reveals it.
                showControlWithTag(m_buttonAreaBackground, "Next", false);
            showControlWithTag(m_buttonAreaBackground, "Back", false);
            showControlWithTag(m_buttonAreaBackground, "Cancel", false);

            m_launchButton.Visible = false;

            InstallerParentForm prnt = Owner.ParentWindow;

            // Later methods use this field without a null check, so the parent must provide an
            // HBProgressBar under this tag.
            Control ctrl = prnt.getControlWithTag("Progress Bar");
            m_installProgressBar = ctrl as HBProgressBar;

            // The value is read with as, so a non-string value leaves proceedString null and the
            // size at 0.
            string proceedString = Owner.getInstallVariableForKey<MsiInstallVariable>("TTMSISIZE").Value as string;

            if (proceedString != null)
            {
                // int.Parse throws FormatException on non-numeric text, and that exception leaves
                // the constructor.
                m_totalInstallSize = int.Parse(proceedString);
            }
        }
        #endregion

        /// <summary>
        /// Hook up this what signalls our install method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelInstallButton_Click(object sender, EventArgs e)
        {
            // The form's close button is turned off before the owner is asked to cancel;
            // installProcessFinished turns it back on.
            Owner.ParentWindow.toggleFormCloseButton(false);
            cancelInstallProcess();
        }
        /// <summary>
        /// Order matters: the label and bar are reset and the parent is repainted before
        /// Owner.startInstallProcess takes over, so the screen shows a 0 bar from the start.
        /// </summary>
        public void startInstallProcess()
        {
            Control turboTaxLogo = Owner.ParentWindow.getControlWithTag("TurboTax Logo Icon");
            if (turboTaxLogo != null)
            {
                turboTaxLogo.Visible = true;
            }

            Label progressLabel = Owner.ParentWindow.getControlWithTag("Tick Count Text Label") as Label;
            if (progressLabel != null)
            {
                progressLabel.Visible = true;
                progressLabel.Font = FontManager.Instance.GetUIFont("Verdana", 18, FontStyle.Regular, 
                    GraphicsUnit.Point, (byte)0);
                
                // Retry mode shows "Resuming Installation" instead of "Preparing Installation";
                // the tick timer then appends dots to whichever text was chosen.
                if (!ApplicationUtils.retryInstallMode())
                {
                    progressLabel.Text = "Preparing Installation";                    
                }
                else
                {
                    progressLabel.Text = "Resuming Installation";
                }
            }

            m_installProgressBar.Visible = true;
            m_installProgressBar.Value = 0;
            Owner.ParentWindow.Refresh();

            Owner.startInstallProcess();

        }

        /// <summary>
        /// This method and checkIfAllMSIsInstalled pass straight through to the owner and add no
        /// logic of their own.
        /// </summary>
        public void cancelInstallProcess()
        {
            Owner.cancelInstallProcess();
        }


        public bool checkIfAllMSIsInstalled()
        {
            return Owner.checkIfAllMSIsInstalled();
        }
        /// <summary>
        /// Progress handler called by the owner. A percentage above the bar's MaxValue is clamped:
        /// with MaxValue 100, an input of 120 sets the bar to 100.
        /// </summary>
        public void installProgressChanged(object obj, MsiProgressChangedEventArgs arg)
        {
         
            System.Diagnostics.Trace.WriteLine(String.Format("Incrementing Progress Bar {0}", arg.ProgressPercentage));

            m_installProgressBar.Value = (arg.ProgressPercentage <= m_installProgressBar.MaxValue) ? arg.ProgressPercentage : m_installProgressBar.MaxValue;
            
            System.Diagnostics.Trace.WriteLine(String.Format("Current Progress Bar Value {0}", m_installProgressBar.Value));
            m_installProgressBar.Refresh();

            Label progressLabel = Owner.ParentWindow.getControlWithTag("Tick Count Text Label") as Label;
            
            if (progressLabel != null)
            {
                progressLabel.Refresh();
            }

            //Once we start installing; it means we are done with preparing.
            if (progressLabel != null && m_installProgressBar.Value > 2 && !progressLabel.Text.StartsWith("Installing"))
            {
                progressLabel.Font = FontManager.Instance.GetUIFont("Verdana", 18, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
                progressLabel.Text = "Installing";
                Owner.ParentWindow.Refresh();
            }

            //Reached the end
            if (m_installProgressBar.Value >= m_installProgressBar.MaxValue - 5)
            {
                this.installProcessFinished(obj, arg);

                if (progressLabel != null)
                {
                    progressLabel.Font = FontManager.Instance.GetUIFont("Verdana", 18, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
                    // AnimateBackTicks compares the label against this same formatted string to
                    // stop its timer, so both strings must stay identical.
                    progressLabel.Text = string.Format("TurboTax {0} Is Installed", "2018");
                    progressLabel.Refresh();
                }
            }
        }

        /// <summary>
        /// Only writes a trace line; installation carries on without any change to the screen.
        /// </summary>
        public void installFilesInUseDetected(object sender, FilesInUseDetectedEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("Can't install, file is in use by other processes");
        }

        /// <summary>
        /// The steps run in this order: close button back on, owner notified, repaint, then the
        /// process helper, and finally the launch button replaces the progress bar.
        /// </summary>
        public void installProcessFinished(object obj, EventArgs args)
        {
            Owner.ParentWindow.toggleFormCloseButton(true);
            Owner.installProcessFinished(obj, args);

            Owner.ParentWindow.Refresh();

            string exeExeRelPath = Owner.getInstallVariableForKey<MsiInstallVariable>("TTEXERELPATH").Value as string;
            string installDir = Owner.getInstallVariableForKey<MsiInstallVariable>("INSTALLDIR").Value as string;

            if (exeExeRelPath != null && installDir != null)
            {
                string exePath = String.Format(@"{0}\{1}", installDir, exeExeRelPath);
                try
                {
                    // If the helper throws InstallerException, the launch button's text becomes
                    // "Done"; any other exception type leaves this method.
                    ApplicationUtils.CreateProcessNonElevated();
                }
                catch (InstallerException)
                {
                    m_launchButton.Text = "Done";
                }
            }


            //Next Button Modified
            m_launchButton.Visible = true;
            m_launchButton.Focus();

            m_installProgressBar.Visible = false;
        }

        /// <summary>
        /// Load handler: the dot animation starts before the install, so the label is already
        /// animating when the owner begins reporting progress.
        /// </summary>
        private void progressScreenLoaded(object sender, EventArgs e)
        {
            //start the tick counter..
            m_installProgressBar.Visible = true;
            m_backticks = new System.Windows.Forms.Timer();
            // A full cycle of four label states takes 1.6 seconds at this interval.
            m_backticks.Interval = 400; //point four seconds
            m_backticks.Tick += new EventHandler(AnimateBackTicks);
            m_backticks.Start();

            this.startInstallProcess();

           
        }


        private void transitionToNextScreen(object sender, EventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("Timer event: Transition to the next screen");
            System.Diagnostics.Trace.WriteLine("Source of the event " + sender.ToString());
            // Advances through the inherited next-button handler before the timer is detached.
            nextButton_Click(this, e);

            Timer t = sender as Timer;
            if (t != null)
            {
                t.Tick -= new System.EventHandler(transitionToNextScreen);
                t.Stop();
            }
        }

        /// <summary>
        /// Only traces; no rollback is started from this screen.
        /// </summary>
        public void startUninstallProcess()
        {
            System.Diagnostics.Trace.WriteLine("User decided to cancel install; rolling back installation");
        }


        private void AnimateBackTicks(object sender, EventArgs e)
        {
            InstallerParentForm prnt = Owner.ParentWindow;


            Label lbl = prnt.getControlWithTag("Tick Count Text Label") as Label;
            if (lbl != null)
            {
                // Once the label shows the installed text, the handler detaches and stops the
                // timer, so the final message is never given dots.
                if (lbl.Text == String.Format("TurboTax {0} Is Installed", "2018"))
                {
                    m_backticks.Tick -= new EventHandler(AnimateBackTicks);
                    m_backticks.Stop();
                }
                else
                {
                    lbl.Text = getTickString(lbl.Text);
                }
            }
        }

        /// <summary>
        /// Method used to animate the install progress
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string getTickString(string str)
        {
            // Cycles the text through four states: "Installing", "Installing.", "Installing..",
            // "Installing...", then back to "Installing" once three dots are present.
            string retVal = str;
            if (str.EndsWith("..."))
            {
                retVal = str.Substring(0, str.Length - 3);
            }
            else
            {
                retVal = str + ".";
            }
            return retVal;

        }

        /// <summary>
        /// Integer division truncates: val 37 and max 120 give 3700 / 120 = 30, so "30%". A max of
        /// 0 throws DivideByZeroException.
        /// </summary>
        private string getInstalledValueString(int val, int max)
        {
            int result = (val * 100) / max;
            return String.Format("{0}%", result);
        }

        private void launchButton_Clicked(object sender, EventArgs e)
        {
            System.Diagnostics.Trace.WriteLine(String.Format("Launching TurboTax {0} application", "2018"));
            // The path is rebuilt from install variables as installDir\relativePath, the same
            // pattern installProcessFinished uses.
            string exeExeRelPath = Owner.getInstallVariableForKey<MsiInstallVariable>("TTEXERELPATH").Value as string;
            string installDir = Owner.getInstallVariableForKey<MsiInstallVariable>("INSTALLDIR").Value as string;

            System.Diagnostics.Trace.WriteLine(String.Format("Install Dir {0}", installDir));
            System.Diagnostics.Trace.WriteLine(String.Format("Launching {0}\\{1}", installDir, exeExeRelPath));

            System.Diagnostics.Trace.WriteLine(String.Format("Launching TurboTax {0} application", "2018"));

            if (exeExeRelPath != null && installDir != null)
            {
                try
                {
                    string exePath = String.Format(@"{0}\{1}", installDir, exeExeRelPath);
                    // Runs the program without elevation; an InstallerException is logged, and the
                    // method still goes on to exit.
                    ApplicationUtils.RunProcessNonElevated(exePath, null, false);
                }
                catch (InstallerException ex)
                {
                    ApplicationUtils.WriteLiteLog(String.Format("Failed to launchTurboTax {0} application ", "2018") + ex);
                }
            }

            // Runs whether or not the launch succeeded, or was skipped because a path variable was
            // null.
            Owner.exitUI(true);
        }

        /// <summary>
        /// When the screen is removed from its parent, the tick timer is stopped and the shared bar
        /// hidden; before Load has created the timer, nothing happens.
        /// </summary>
        private void progressScreenParent_Changed(object sender, EventArgs e)
        {
            if (this.Parent == null)
            {
                if (m_backticks != null)
                {
                    m_backticks.Stop();
                    m_installProgressBar.Visible = false;
                }
            }
        }

        private void UpdateProgressStatusText(object sender, EventArgs args)
        {
            // Does anything only when called off the UI thread; Invoke then marshals the label
            // change onto that thread. On the UI thread it does nothing.
            if (this.InvokeRequired)
            {
                Invoke((MethodInvoker)delegate
                {
                    InstallerParentForm prnt = Owner.ParentWindow;
                    if (prnt != null)
                    {
                        Label mProgressLabel = prnt.getControlWithTag("Tick Count Text Label") as Label;
                        // Stopping and restarting the timer around the text change restarts its
                        // interval, so the first dot is added 400 ms after "Updating" appears.
                        m_backticks.Stop();
                        mProgressLabel.Text = "Updating";

                        mProgressLabel.Font = FontManager.Instance.GetUIFont("Verdana", 18, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
                        m_backticks.Start();
                    }
                });
            }
        }
        /// <summary>
        /// <i>Auto generated</i>.  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing is true; the base class then
            // disposes its own resources.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_currentInstallItemLabel = new System.Windows.Forms.Label();
            this.m_screenTransitionTimer = new System.Windows.Forms.Timer(this.components);
            this.m_launchButton = new Intuit.Tax.Installers.Setup.BitmapButton();
            this.m_confidenceMessageLabel = new System.Windows.Forms.Label();
            this.m_picture1 = new System.Windows.Forms.PictureBox();
            this.m_LastPageTableLayoutPanel = new Intuit.Tax.Installers.Setup.DoubleBufferedTableLayoutPanel();
            this.m_picture4 = new System.Windows.Forms.PictureBox();
            this.m_picture2 = new System.Windows.Forms.PictureBox();
            this.m_rowa1 = new Intuit.Tax.Installers.Setup.Controllers.LabelBold();
            this.m_rowa2 = new Intuit.Tax.Installers.Setup.Controllers.LabelBold();
            this.m_picture3 = new System.Windows.Forms.PictureBox();
            this.m_rowa3 = new Intuit.Tax.Installers.Setup.Controllers.LabelBold();
            this.m_rowc2 = new Intuit.Tax.Installers.Setup.Controllers.LabelBold();
            this.m_rowc1 = new Intuit.Tax.Installers.Setup.Controllers.LabelBold();
            this.m_rowd1 = new Intuit.Tax.Installers.Setup.Controllers.LabelBold();
            this.m_rowd2 = new Intuit.Tax.Installers.Setup.Controllers.LabelBold();
            this.m_rowb1 = new Intuit.Tax.Installers.Setup.Controllers.LabelBold();
            this.m_rowb2 = new Intuit.Tax.Installers.Setup.Controllers.LabelBold();
            this.m_rowb3 = new Intuit.Tax.Installers.Setup.Controllers.LabelBold();
            this.label1 = new System.Windows.Forms.Label();
            this.m_buttonAreaBackground.SuspendLayout();
            this.m_screenContentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picture1)).BeginInit();
            this.m_LastPageTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picture4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picture2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picture3)).BeginInit();
            this.SuspendLayout();
            // 
            // m_buttonAreaBackground
            // 
            this.m_buttonAreaBackground.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.m_buttonAreaBackground.Controls.Add(this.m_launchButton);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_launchButton, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_defaultControl, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_backButton, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_cancelButton, 0);
            // 
            // m_screenContentPanel
            // 
            this.m_screenContentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.m_screenContentPanel.Controls.Add(this.m_LastPageTableLayoutPanel);
            // 
            // m_currentInstallItemLabel
            // 
            this.m_currentInstallItemLabel.AutoSize = true;
            this.m_currentInstallItemLabel.Location = new System.Drawing.Point(12, 91);
            this.m_currentInstallItemLabel.Name = "m_currentInstallItemLabel";
            this.m_currentInstallItemLabel.Size = new System.Drawing.Size(0, 13);
            this.m_currentInstallItemLabel.TabIndex = 5;
            // 
            // m_launchButton
            // 
            this.m_launchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_launchButton.AutoSize = true;
            this.m_launchButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_launchButton.BackColor = System.Drawing.Color.LightSkyBlue;
            this.m_launchButton.BorderColor = System.Drawing.Color.SteelBlue;
            this.m_launchButton.BtnState = Intuit.Tax.Installers.Setup.BtnState.Normal;
            this.m_launchButton.ButtonValue = ((short)(0));
            this.m_launchButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_launchButton.DrawTextTitle = true;
            this.m_launchButton.FocusRectangleEnabled = true;
            this.m_launchButton.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_launchButton.Image = null;
            this.m_launchButton.ImageBorderColor = System.Drawing.Color.SteelBlue;
            this.m_launchButton.ImageBorderEnabled = false;
            this.m_launchButton.ImageDropShadow = false;
            this.m_launchButton.ImageFocused = null;
            this.m_launchButton.ImageInactive = null;
            this.m_launchButton.ImageMouseOver = null;
            this.m_launchButton.ImageNormal = null;
            this.m_launchButton.ImagePressed = null;
            this.m_launchButton.InnerBorderColor = System.Drawing.Color.SteelBlue;
            this.m_launchButton.InnerBorderColor_Focus = System.Drawing.Color.SteelBlue;
            this.m_launchButton.InnerBorderColor_MouseOver = System.Drawing.Color.SteelBlue;
            this.m_launchButton.Location = new System.Drawing.Point(463, 18);
            this.m_launchButton.MinimumSize = new System.Drawing.Size(197, 29);
            this.m_launchButton.Name = "m_launchButton";
            this.m_launchButton.OffsetPressedContent = false;
            this.m_launchButton.Size = new System.Drawing.Size(197, 29);
            this.m_launchButton.StretchImage = false;
            this.m_launchButton.TabIndex = 0;
            this.m_launchButton.Tag = "Launch TurboTax Now";
            this.m_launchButton.Text = "&Launch TurboTax Now";
            this.m_launchButton.TextDropShadow = false;
            this.m_launchButton.UseVisualStyleBackColor = false;
            this.m_launchButton.Visible = false;
            this.m_launchButton.Click += new System.EventHandler(this.launchButton_Clicked);
            // 
            // m_confidenceMessageLabel
            // 
            this.m_confidenceMessageLabel.AutoSize = true;
            this.m_confidenceMessageLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_LastPageTableLayoutPanel.SetColumnSpan(this.m_confidenceMessageLabel, 2);
            this.m_confidenceMessageLabel.Font = FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_confidenceMessageLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(57)))), ((int)(((byte)(166)))));
            this.m_confidenceMessageLabel.Location = new System.Drawing.Point(3, 0);
            this.m_confidenceMessageLabel.Name = "m_confidenceMessageLabel";
            this.m_confidenceMessageLabel.Size = new System.Drawing.Size(393, 25);
            this.m_confidenceMessageLabel.TabIndex = 4;
            this.m_confidenceMessageLabel.Text = "Confidence Your Taxes Are Done Right.";
            // 
            // m_picture1
            // 
            this.m_picture1.BackColor = System.Drawing.Color.Transparent;
            this.m_picture1.BackgroundImageLayout = ImageLayout.None;
            this.m_picture1.Image = global::Intuit.Tax.Installers.Setup.Properties.Resources.checklist;
            this.m_picture1.Location = new System.Drawing.Point(7, 48);
            this.m_picture1.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.m_picture1.Name = "m_picture1";
            this.m_LastPageTableLayoutPanel.SetRowSpan(this.m_picture1, 3);
            this.m_picture1.Size = new System.Drawing.Size(51, 51);
            this.m_picture1.TabIndex = 5;
            this.m_picture1.TabStop = false;
            // 
            // m_LastPageTableLayoutPanel
            // 
            this.m_LastPageTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_LastPageTableLayoutPanel.ColumnCount = 2;
            this.m_LastPageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10.67323F));
            this.m_LastPageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 89.32677F));
            this.m_LastPageTableLayoutPanel.Controls.Add(this.m_picture4, 0, 13);
            this.m_LastPageTableLayoutPanel.Controls.Add(this.m_picture2, 0, 5);
            this.m_LastPageTableLayoutPanel.Controls.Add(this.m_confidenceMessageLabel, 0, 0);
            this.m_LastPageTableLayoutPanel.Controls.Add(this.m_picture1, 0, 1);
            this.m_LastPageTableLayoutPanel.Controls.Add(this.m_rowa1, 1, 1);
            this.m_LastPageTableLayoutPanel.Controls.Add(this.m_rowa2, 1, 2);
            this.m_LastPageTableLayoutPanel.Controls.Add(this.m_picture3, 0, 9);
            this.m_LastPageTableLayoutPanel.Controls.Add(this.m_rowa3, 1, 3);
            this.m_LastPageTableLayoutPanel.Controls.Add(this.m_rowc2, 1, 11);
            this.m_LastPageTableLayoutPanel.Controls.Add(this.m_rowc1, 1, 10);
            this.m_LastPageTableLayoutPanel.Controls.Add(this.m_rowd1, 1, 14);
            this.m_LastPageTableLayoutPanel.Controls.Add(this.m_rowd2, 1, 15);
            this.m_LastPageTableLayoutPanel.Controls.Add(this.m_rowb1, 1, 5);
            this.m_LastPageTableLayoutPanel.Controls.Add(this.m_rowb2, 1, 6);
            this.m_LastPageTableLayoutPanel.Controls.Add(this.m_rowb3, 1, 7);
            this.m_LastPageTableLayoutPanel.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_LastPageTableLayoutPanel.Location = new System.Drawing.Point(50, 15);
            this.m_LastPageTableLayoutPanel.Name = "m_LastPageTableLayoutPanel";
            this.m_LastPageTableLayoutPanel.RowCount = 16;
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.5F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.5F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.5F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.5F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.5F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.5F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 4F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.5F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 11.5F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 4F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 3.5F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.5F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.5F));
            this.m_LastPageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 4F));
            this.m_LastPageTableLayoutPanel.Size = new System.Drawing.Size(623, 318);
            this.m_LastPageTableLayoutPanel.TabIndex = 21;
            // 
            // m_picture4
            // 
            this.m_picture4.BackColor = System.Drawing.Color.Transparent;
            this.m_picture4.BackgroundImageLayout = ImageLayout.Center;
            this.m_picture4.Image = global::Intuit.Tax.Installers.Setup.Properties.Resources.HelpIcon;
            this.m_picture4.Location = new System.Drawing.Point(5, 257);
            this.m_picture4.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.m_picture4.Name = "m_picture4";
            this.m_LastPageTableLayoutPanel.SetRowSpan(this.m_picture4, 3);
            this.m_picture4.Size = new System.Drawing.Size(51, 51);
            this.m_picture4.TabIndex = 24;
            this.m_picture4.TabStop = false;
            // 
            // m_picture2
            // 
            this.m_picture2.BackColor = System.Drawing.Color.Transparent;
            this.m_picture2.BackgroundImageLayout = ImageLayout.Center;
            this.m_picture2.Image = global::Intuit.Tax.Installers.Setup.Properties.Resources.AcaIcon;
            this.m_picture2.Location = new System.Drawing.Point(1, 117);
            this.m_picture2.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.m_picture2.Name = "m_picture2";
            this.m_LastPageTableLayoutPanel.SetRowSpan(this.m_picture2, 3);
            this.m_picture2.Size = new System.Drawing.Size(51, 51);
            this.m_picture2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.m_picture2.TabIndex = 6;
            this.m_picture2.TabStop = false;
            // 
            // m_rowa1
            // 
            this.m_rowa1.Location = new System.Drawing.Point(69, 49);
            this.m_rowa1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.m_rowa1.Name = "m_rowa1";
            this.m_rowa1.Size = new System.Drawing.Size(499, 17);
            this.m_rowa1.TabIndex = 13;
            this.m_rowa1.Text = "All you need to know is yourself.|You don't need any tax knowledge to get your ";
            // 
            // m_rowa2
            // 
            this.m_rowa2.Location = new System.Drawing.Point(69, 66);
            this.m_rowa2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.m_rowa2.Name = "m_rowa2";
            this.m_rowa2.Size = new System.Drawing.Size(499, 17);
            this.m_rowa2.TabIndex = 14;
            this.m_rowa2.Text = "taxes done right because TurboTax translates taxes into simple questions about";
            // 
            // m_picture3
            // 
            this.m_picture3.BackColor = System.Drawing.Color.Transparent;
            this.m_picture3.BackgroundImageLayout = ImageLayout.Center;
            this.m_picture3.Image = global::Intuit.Tax.Installers.Setup.Properties.Resources.intgfx_accuracy_guaranteed_w57_h57;
            this.m_picture3.Location = new System.Drawing.Point(12, 186);
            this.m_picture3.Name = "m_picture3";
            this.m_LastPageTableLayoutPanel.SetRowSpan(this.m_picture3, 3);
            this.m_picture3.Size = new System.Drawing.Size(57, 57);
            this.m_picture3.TabIndex = 7;
            this.m_picture3.TabStop = false;
            // 
            // m_rowa3
            // 
            this.m_rowa3.Location = new System.Drawing.Point(69, 84);
            this.m_rowa3.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.m_rowa3.Name = "m_rowa3";
            this.m_rowa3.Size = new System.Drawing.Size(499, 17);
            this.m_rowa3.TabIndex = 22;
            this.m_rowa3.Text = "your life and puts the information in the right place for you. ";
            // 
            // m_rowc2
            // 
            this.m_rowc2.Location = new System.Drawing.Point(69, 213);
            this.m_rowc2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.m_rowc2.Name = "m_rowc2";
            this.m_rowc2.Size = new System.Drawing.Size(499, 17);
            this.m_rowc2.TabIndex = 29;
            this.m_rowc2.Text = "confident it's accurate.";
            // 
            // m_rowc1
            // 
            this.m_rowc1.Location = new System.Drawing.Point(69, 196);
            this.m_rowc1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.m_rowc1.Name = "m_rowc1";
            this.m_rowc1.Size = new System.Drawing.Size(499, 17);
            this.m_rowc1.TabIndex = 26;
            this.m_rowc1.Text = "Done Right, Guaranteed.|We double-check your return as you go, so you can be ";
            // 
            // m_rowd1
            // 
            this.m_rowd1.Location = new System.Drawing.Point(69, 260);
            this.m_rowd1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.m_rowd1.Name = "m_rowd1";
            this.m_rowd1.Size = new System.Drawing.Size(499, 17);
            this.m_rowd1.TabIndex = 25;
            this.m_rowd1.Text = "Get the help you want right here.|Our new, improved in-product help experience ";
            // 
            // m_rowd2
            // 
            this.m_rowd2.Location = new System.Drawing.Point(69, 277);
            this.m_rowd2.Name = "m_rowd2";
            this.m_rowd2.Size = new System.Drawing.Size(499, 17);
            this.m_rowd2.TabIndex = 30;
            this.m_rowd2.Text = "gives you quick access to easy-to-understand answers.";
            // 
            // m_rowb1
            // 
            this.m_rowb1.Location = new System.Drawing.Point(69, 131);
            this.m_rowb1.Name = "m_rowb1";
            this.m_rowb1.Size = new System.Drawing.Size(499, 17);
            this.m_rowb1.TabIndex = 28;
            this.m_rowb1.Text = "TurboTax has you covered when it comes to the healthcare law.| For";
            // 
            // m_rowb2
            // 
            this.m_rowb2.Location = new System.Drawing.Point(69, 147);
            this.m_rowb2.Name = "m_rowb2";
            this.m_rowb2.Size = new System.Drawing.Size(499, 17);
            this.m_rowb2.TabIndex = 27;
            this.m_rowb2.Text = "most people, all you need to do is answer one simple question to let us know if you" +
    " ";
            // 
            // m_rowb3
            // 
            this.m_rowb3.Location = new System.Drawing.Point(69, 154);
            this.m_rowb3.Name = "m_rowb3";
            this.m_rowb3.Size = new System.Drawing.Size(499, 17);
            this.m_rowb3.TabIndex = 31;
            this.m_rowb3.Text = "had health insurance last year.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(122, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "label1";
            // 
            // MsiInstallProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_currentInstallItemLabel);
            this.Name = "MsiInstallProgress";
            this.Size = new System.Drawing.Size(679, 394);
            this.Load += new System.EventHandler(this.progressScreenLoaded);
            this.ParentChanged += new System.EventHandler(this.progressScreenParent_Changed);
            this.Controls.SetChildIndex(this.m_currentInstallItemLabel, 0);
            this.Controls.SetChildIndex(this.m_buttonAreaBackground, 0);
            this.Controls.SetChildIndex(this.m_screenContentPanel, 0);
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.m_screenContentPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_picture1)).EndInit();
            this.m_LastPageTableLayoutPanel.ResumeLayout(false);
            this.m_LastPageTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picture4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picture2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picture3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
