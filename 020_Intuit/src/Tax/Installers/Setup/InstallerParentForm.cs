using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Intuit.Tax.Installers.Setup.Properties;
using System.Diagnostics;
using Intuit.Jalrato.Esd.Core.Specific.Native;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// The form, which encapsulates all other installer forms. To ensure proper paint behavior without flickering
    /// this form is constructed in a non-adaptive way and handles to move the form itself via mousedrag using the custom titelbar.
    /// It displays the current content in a DoubleBuffered table layout.
    /// All components within the table layout should not be visible on start to prevent a screen flickering.
    /// </summary>
    public class InstallerParentForm : CustomTitleBarWindow
    {
        #region Class fields
        /** the owner of this form */
        private IInstallerScreenOwner m_owner;
        #endregion

        #region Window style
        /// <summary>
        /// Win32 bits merged in CreateParams below. WS_ values go into the window style and CS_
        /// values into the window class style.
        /// </summary>
        private const Int32 WS_CLIPCHILDREN = 0x02000000;
        private const Int32 WS_MINIMIZEBOX = 0x00020000;
        private const Int32 WS_MAXIMIZEBOX = 0x00010000;
        private const Int32 WS_SYSMENU = 0x00080000;
        private const Int32 CS_DBLCLKS = 0x8;
        private const Int32 CS_DROPSHADOW = 0x00020000;

        // Supress NPath complexity warning for this method
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;

                //style values
                createParams.Style |= WS_CLIPCHILDREN | WS_SYSMENU | WS_MINIMIZEBOX;

                //class style values
                createParams.ClassStyle |= CS_DROPSHADOW | CS_DBLCLKS;

                // Cleared after the OR, so the maximize box stays off even when the base class or
                // the bits above set it.
                createParams.Style &= ~WS_MAXIMIZEBOX;
                return createParams;
            }
        }

        #endregion

        #region Rounded Corners

        // Supress XMLDoc warning for this member as it is not required.
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Documentation", "CA1611:ElementParametersMustBeDocumented")]
        GraphicsPath RoundRect(Rectangle rectangle, int roundRadius)
        {
            // A zero or negative size has no valid outline. The file name and line come from debug
            // symbols; without them GetFileName returns null and the line number is 0.
            if (rectangle.Width <= 0 || rectangle.Height <= 0)
            {
                StackTrace stackTrace = new StackTrace(new StackFrame(true));
                throw new InstallerException(string.Format("Invalid bounds for main installer form specified " + 
                                                "in file, line number: {0}, {1}",
                                                stackTrace.GetFrame(0).GetFileName(),
                                                stackTrace.GetFrame(0).GetFileLineNumber().ToString()));
            }

            // Pulls each edge in by the radius so the arc centres sit one radius inside the
            // corners. For a 700x500 form and radius 6, r2 is (6, 6, 688, 488), so Right is 694
            // and Bottom is 494.
            Rectangle r2 = Rectangle.Inflate(rectangle, -roundRadius, -roundRadius);

            GraphicsPath graphPath = new GraphicsPath();
            // Arcs run clockwise from the bottom-right corner. Each new arc is joined to the
            // previous one by a straight edge, and CloseFigure joins the last arc back to the
            // first.
            graphPath.StartFigure();
            // The -1 keeps the right and bottom arcs on the last pixel. Centre (693, 493) gives
            // bounds (687, 487, 12, 12), which end at 699, the last column of a 700-wide form.
            graphPath.AddArc(RoundBounds(r2.Right - 1, r2.Bottom - 1, roundRadius), 0, 90);
            graphPath.AddArc(RoundBounds(r2.Left, r2.Bottom - 1, roundRadius), 90, 90);
            graphPath.AddArc(RoundBounds(r2.Left, r2.Top, roundRadius), 180, 90);
            graphPath.AddArc(RoundBounds(r2.Right - 1, r2.Top, roundRadius), 270, 90);
            graphPath.CloseFigure();

            return graphPath;
        }

        Rectangle RoundBounds(int x, int y, int rounding)
        {
            // Square bounding box of a circle of the given radius centred on (x, y). An arc drawn
            // in it bends around that centre.
            return new Rectangle(x - rounding, y - rounding, 2 * rounding, 2 * rounding);
        }
        #endregion
        


        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private FormControlBoxButton m_minimizeButton;
        private FormControlBoxButton m_maximizeButton;

        private System.Windows.Forms.Label m_headerTextLabel;
        private System.Windows.Forms.PictureBox m_homeIconPicture;

        private HBProgressBar m_progressBar;

        private DoubleBufferedTableLayoutPanel m_contentTableLayout;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Constructs a new mainform with the user component specified in the parameter
        /// </summary>
        /// <param name="owner">The object that own this form notifies about user input events</param>
        public InstallerParentForm(IInstallerScreenOwner owner)
            : base()
        {
            // The designer turns AutoSize on for the minimize and maximize buttons. It is switched
            // off here so the buttons keep their fixed 24x16 size.
            InitializeComponent();
            m_exitButton.AutoSize = false;
            m_minimizeButton.AutoSize = false;
            m_maximizeButton.AutoSize = false;

            // The form is shrunk to fit the primary screen while keeping its 700:500 (1.4) shape.
            // Height is checked first because that branch can widen the form, and the width check
            // then catches it. For an 800-high form on a 1024x768 screen: height 768 and width
            // 1075, then width 1024 and height 731. Windows Forms raises sizes below MinimumSize
            // back to 700x500.
            Int32 screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            Int32 screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            if (this.Height > screenHeight)
            {
                this.Height = screenHeight;
                this.Width = Convert.ToInt32((1.4) * this.Height);
            }
            if (this.Width > screenWidth)
            {
                this.Width = screenWidth;
                this.Height = Convert.ToInt32(this.Width / (1.4));
            }
            // Built from the final size; the region is not rebuilt here on later resizes. Pixels
            // outside it are neither drawn nor receive mouse input.
            this.Region = new Region(RoundRect(new Rectangle(0, 0, this.Size.Width, this.Size.Height), 6)); //rounding corners

            m_owner = owner;
            m_minimizeButton.Click += new EventHandler(formMinimize);
            this.MouseUp += new MouseEventHandler(formDragAreaMouseUp);
            this.MouseDown += new MouseEventHandler(formDragAreaMouseDown);
            // Each += adds another subscription. prepareFormForClosing and restoreFormForClosing
            // must stay paired, or the owner is called twice per close.
            this.FormClosing += new FormClosingEventHandler(formClosingButton_Clicked);
            this.MouseMove += new MouseEventHandler(formDragAreaMouseMove);
        }
        #endregion

        #region Protected methods

        // Supress XMLDoc warning for this member as it is not required.
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Documentation", "CA1611:ElementParametersMustBeDocumented", MessageId = "1"), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Documentation", "CA1611:ElementParametersMustBeDocumented", MessageId = "0")]
        private void formClosingButton_Clicked(object sender, FormClosingEventArgs e)
        {
            // If the close button was clicked from the keyboard or title bar then display the creative experience installers
            // closing message.
            if (!(sender is BitmapButton) && m_owner != null)
            {
                // The live event args are passed, so a Cancel set by the owner stops this close.
                m_owner.formClosingButton_Clicked(sender, e);
            }
        }

        private void formCloseButton_Clicked(object sender, FormClosingEventArgs e)
        {
            // Call the owner so it can determine what to do based on the state of the application
            if (m_owner != null)
            {
                m_owner.formCloseButton_Clicked(sender, e);
            }
        }

        #endregion

        #region Public interface

        /// <summary>
        /// Unsubscribes from the FormClosing event handler so that execution isn't stopped.
        /// </summary>
        public void prepareFormForClosing()
        {
            // A new delegate for the same method and target removes the existing subscription.
            // When none is present this does nothing.
            this.FormClosing -= new FormClosingEventHandler(formClosingButton_Clicked);
        }

        /// <summary>
        /// Subscribes to the FormClosing event handler so that execution is stopped.
        /// </summary>
        public void restoreFormForClosing()
        {
            this.FormClosing += new FormClosingEventHandler(formClosingButton_Clicked);
        }

        /// <summary>
        /// Exit button clicks alternate. ButtonValue is raised before the test, so starting from 0
        /// the first click gives 1 and goes to the owner, and the second gives 2 and closes through
        /// the base class.
        /// </summary>
        protected override void formClose(object sender, EventArgs e)
        {
            // Comparing ButtonValue that is incremented each time a button is clicked
            if (++m_exitButton.ButtonValue % 2 == 0)
            {
                // User initiated exit
                base.formClose(sender, e);
            }
            else
            {

                // These args are created here and not read back, so this path never closes the
                // form by itself.
                formCloseButton_Clicked(sender, new FormClosingEventArgs(CloseReason.UserClosing, false));
            }
        }

        /// <summary>
        /// Callback function for closing form. Checks to see if it is appropriate to allow true closing,
        /// if not, starts the form closing initialization and then forces closing later.
        /// </summary>
        /// <param name="e">Cancel Arguments.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Every close is cancelled while the exit button is disabled, whatever its source.
            // base.OnClosing is not called, so Closing subscribers are never raised.
            if (!m_exitButton.Enabled)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Methods, which toggles the event, if the exitButton is enabled or not
        /// </summary>
        /// <param name="on"></param>
        public void toggleFormCloseButton(Boolean on)
        {
            m_exitButton.Enabled = on;
            // Repaints at once so the button shows its new state.
            this.Refresh();
        }

        /// <summary>
        /// Methods, which toggles the event, if the maximizeButton (!) is enabled or not
        /// </summary>
        /// <param name="on"></param>
        public void toggleFormMaximizeButton(Boolean on)
        {
            m_maximizeButton.Enabled = on;
        }

        /// <summary>
        /// Methods, which toggles the event, if the minimizeButton is enabled or not
        /// </summary>
        /// <param name="on"></param>
        public void toggleFormMinimizeButton(Boolean on)
        {
            m_minimizeButton.Enabled = on;
        }

        /// <summary>
        /// Sets the content of the form to the given control
        /// </summary>
        /// <param name="control"></param>
        public void setFrameCenterContents(InstallerScreen control)
        {
            // Schedule the control for destruction
            // Add the new one to the table layout

            // Using MethodInvoker to avoid Microsoft.Design CA1033
            // http://msdn.microsoft.com/en-us/library/system.windows.forms.control.begininvoke.aspx
            // Provide closure by wrapping it in a lambda expression.
            if (InvokeRequired)
            {
                // Invoke waits for the UI thread, so the caller continues only after the swap.
                // Both branches must do the same steps in the same order.
                Invoke(new MethodInvoker(() => {
                    // The panel stays hidden and its layout suspended while the old screen is
                    // removed and the new one is sized. That way one layout pass runs and no
                    // half-built screen is painted.
                    m_contentTableLayout.Visible = false;

                    m_contentTableLayout.SuspendLayout();
                    // Clear removes the previous screen without disposing it.
                    m_contentTableLayout.Controls.Clear();
                    m_contentTableLayout.Controls.Add(control, 0, 0);
                    // With no anchor, the screen keeps the size set below and does not stretch
                    // with the panel. It is not auto-sized: Mono's table layout gives an AutoSize
                    // control its preferred size, which for a screen is less than the panel (the
                    // screen sat in the middle of it, its lower content cut off).
                    control.Anchor = AnchorStyles.None;
                    control.AutoSize = false;
                    control.Size = m_contentTableLayout.Size;
                    m_contentTableLayout.ResumeLayout(true);
                    
                    // Refresh runs before the panel is shown again. screenAddedToForm is called
                    // last, when the screen is in place and visible.
                    RefreshFormContent(control, EventArgs.Empty);

                    m_contentTableLayout.Visible = true;
                    control.screenAddedToForm(this);
                }));
            }
            else
            {
                m_contentTableLayout.Visible = false;

                m_contentTableLayout.SuspendLayout();
                m_contentTableLayout.Controls.Clear();
                m_contentTableLayout.Controls.Add(control, 0, 0);
                control.Anchor = AnchorStyles.None;
                control.AutoSize = false;
                control.Size = m_contentTableLayout.Size;
                m_contentTableLayout.ResumeLayout(true);

                RefreshFormContent(control, EventArgs.Empty);
                m_contentTableLayout.Visible = true;
                control.screenAddedToForm(this);
            }
        }

        private void RefreshFormContent(object sender, System.EventArgs e)
        {
            // Using MethodInvoker to avoid Microsoft.Design CA1033
            // http://msdn.microsoft.com/en-us/library/system.windows.forms.control.begininvoke.aspx
            if (Visible)
            {
                //force the creation of the hand, so that we can use begin invoke below
                IntPtr hand = this.Handle; 
                // BeginInvoke needs a window handle, which reading Handle above creates. The
                // invalidate is queued, so it runs after this method and its refreshes below have
                // finished.
                this.BeginInvoke(new MethodInvoker(m_contentTableLayout.Invalidate));

                Control control = sender as Control;
                if (control != null)
                {
                    control.Refresh();
                    // Focus moves to the new screen; KeyPreview still lets the form see its keys
                    // first.
                    control.Focus();
                }
            }
            
            // we refresh labels and buttons after scheduling paint events
            // in the hope that windows will process them after the contents 
            // painting events
            m_headerTextLabel.Refresh();
            m_minimizeButton.Refresh();
            m_exitButton.Refresh();
            m_homeIconPicture.Refresh();
            m_maximizeButton.Refresh();
            // The progress bar is repainted only while shown.
            if (m_progressBar.Visible)
            {
               m_progressBar.Refresh();
            }
        }
        #endregion

        /// <summary>
        /// On Key down event handler
        /// </summary>
        /// <param name="e">event arguments</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            //[START] of code added for Alt+A keyboard shortcut to generate User Initiated report.
            if (e.Modifiers == Keys.Alt)
            {
                // KeyPreview is on, so these keys reach the form before the focused screen.
                // Modifiers must be exactly Alt, so Ctrl+Alt+A does not match. An owner that does
                // not implement IInstallerDataDictionary makes the cast below throw
                // InvalidCastException.
                if (e.KeyCode == Keys.A)
                {
                    //We don't have an Exception object here, so use this generic message
                    Exception exception = new Exception("User initiated problem report.");

                    //create problem reporter object to capture the exception
                    ProblemReporter problemReporter = new ProblemReporter(0, exception,
                        (IInstallerDataDictionary)this.m_owner);

                    //Pass alt-txt to problem reporter
                    problemReporter.SetMessage("User initiated problem report.");

                    //Trigger USER_INITIATED report
                    problemReporter.UserInitiatedReport();

                    Trace.WriteLine(string.Format("Alt + A is pressed {0}", e.KeyCode));
                }
                else if (e.KeyCode == Keys.L)
                {
                    // base.OnKeyDown runs for every key, so Alt+A and Alt+L are not marked
                    // handled.
                    ApplicationUtils.toggleVerboseLogging();
                }
            }
            //[END] of code added for Alt+A keyboard shortcut to generate User Initiated report.

            base.OnKeyDown(e);
        }

        //Focus the top level window when this form is loaded
        protected override void OnLoad(EventArgs e)
        {
            // Runs before base.OnLoad, so the window is brought forward before Load subscribers
            // run. Reading Handle creates the window if it does not exist yet.
            User32NativeMethods.SetForegroundWindow(this.Handle);
            base.OnLoad(e);
        }

        #region Protected Methods

        /// <summary>
        /// Overridden window proc
        /// </summary>
        /// <param name="m">message</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case WindowProc.WM_QUERYENDSESSION:
                    {
                        // Bit 0x1 of lParam is ENDSESSION_CLOSEAPP. A plain shutdown query with
                        // lParam 0 skips this branch.
                        if ((m.LParam.ToInt64() & 1) == 1)
                        {
                            // The closing handler is removed first, so the owner cannot cancel the
                            // close that follows.
                            prepareFormForClosing();
                            m_owner.displayImpendingComputerShutdownMessage();
                        }

                        break;
                    }

                default:
                    break; //do the default processing
            }


            // Runs for every message, including the query above, so its default reply is kept.
            base.WndProc(ref m);

        }

        #endregion

        /// <summary>
        /// The form disposes its designer components
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            // Designer components are released only on an explicit Dispose, not from the
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Partial Class")]
        private void InitializeComponent() {
            this.m_headerTextLabel = new System.Windows.Forms.Label();
            this.m_maximizeButton = new Intuit.Tax.Installers.Setup.FormControlBoxButton();
            this.m_minimizeButton = new Intuit.Tax.Installers.Setup.FormControlBoxButton();
            this.m_contentTableLayout = new Intuit.Tax.Installers.Setup.DoubleBufferedTableLayoutPanel();
            this.m_homeIconPicture = new System.Windows.Forms.PictureBox();
            this.m_progressBar = new Intuit.Tax.Installers.Setup.HBProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.m_homeIconPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // m_exitButton
            // 
            this.m_exitButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.m_exitButton.FlatAppearance.BorderSize = 0;
            this.m_exitButton.ImageMouseOver = global::Intuit.Tax.Installers.Setup.Properties.Resources.ExitButtonDown;
            this.m_exitButton.ImageNormal = global::Intuit.Tax.Installers.Setup.Properties.Resources.ExitButtonUp;
            this.m_exitButton.ImagePressed = global::Intuit.Tax.Installers.Setup.Properties.Resources.ExitButtonUp;
            this.m_exitButton.Location = new System.Drawing.Point(665, 9);
            this.m_exitButton.Size = new System.Drawing.Size(24, 16);
            this.m_exitButton.TabIndex = 111;
            this.m_exitButton.TabStop = false;
            this.m_exitButton.Text = "XOXO";
            this.m_exitButton.UseMnemonic = false;
            this.m_exitButton.Click += new System.EventHandler(this.formClose);
            // 
            // m_headerTextLabel
            // 
            this.m_headerTextLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_headerTextLabel.AutoEllipsis = true;
            this.m_headerTextLabel.AutoSize = true;
            this.m_headerTextLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_headerTextLabel.Font = FontManager.Instance.GetUIFont("Verdana", 18, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_headerTextLabel.ForeColor = System.Drawing.Color.White;
            this.m_headerTextLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_headerTextLabel.Location = new System.Drawing.Point(179, 31);
            this.m_headerTextLabel.MaximumSize = new System.Drawing.Size(440, 29);
            this.m_headerTextLabel.MinimumSize = new System.Drawing.Size(0, 29);
            this.m_headerTextLabel.Name = "m_headerTextLabel";
            this.m_headerTextLabel.Size = new System.Drawing.Size(343, 29);
            this.m_headerTextLabel.TabIndex = 6;
            this.m_headerTextLabel.Tag = "Tick Count Text Label";

            if (ApplicationUtils.CustomerType() == ApplicationUtils.CUSTOMER_TYPE.ReturningCustomer)
            {
                this.m_headerTextLabel.Location = new System.Drawing.Point(150, 31);
                this.m_headerTextLabel.Text = "Welcome Back to TurboTax 2018";
            }
            else 
            {
                this.m_headerTextLabel.Location = new System.Drawing.Point(179, 31);
                this.m_headerTextLabel.Text = "Welcome to TurboTax 2018";
            }

            this.m_headerTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //Apps78625: m_headerTextLabel should be hidden on start.
            this.m_headerTextLabel.Visible = false;
            // 
            // m_maximizeButton
            // 
            this.m_maximizeButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.m_maximizeButton.AutoSize = true;
            this.m_maximizeButton.BackColor = System.Drawing.Color.Silver;
            this.m_maximizeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.m_maximizeButton.BorderColor = System.Drawing.Color.Transparent;
            this.m_maximizeButton.BtnState = Intuit.Tax.Installers.Setup.BtnState.Normal;
            this.m_maximizeButton.ButtonValue = 0;
            this.m_maximizeButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_maximizeButton.DrawTextTitle = false;
            this.m_maximizeButton.Enabled = false;
            this.m_maximizeButton.FlatAppearance.BorderSize = 0;
            this.m_maximizeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_maximizeButton.FocusRectangleEnabled = false;
            this.m_maximizeButton.Image = null;
            this.m_maximizeButton.ImageBorderColor = System.Drawing.Color.Transparent;
            this.m_maximizeButton.ImageBorderEnabled = false;
            this.m_maximizeButton.ImageDropShadow = false;
            this.m_maximizeButton.ImageFocused = null;
            this.m_maximizeButton.ImageInactive = null;
            this.m_maximizeButton.ImageMouseOver = global::Intuit.Tax.Installers.Setup.Properties.Resources.MaximizeButtonDown;
            this.m_maximizeButton.ImageNormal = global::Intuit.Tax.Installers.Setup.Properties.Resources.MaximizeButtonUp;
            this.m_maximizeButton.ImagePressed = global::Intuit.Tax.Installers.Setup.Properties.Resources.MaximizeButtonUp;
            this.m_maximizeButton.InnerBorderColor = System.Drawing.Color.Transparent;
            this.m_maximizeButton.InnerBorderColor_Focus = System.Drawing.Color.Transparent;
            this.m_maximizeButton.InnerBorderColor_MouseOver = System.Drawing.Color.Transparent;
            this.m_maximizeButton.Location = new System.Drawing.Point(639, 9);
            this.m_maximizeButton.Margin = new System.Windows.Forms.Padding(0);
            this.m_maximizeButton.MaximumSize = new System.Drawing.Size(24, 16);
            this.m_maximizeButton.Name = "m_maximizeButton";
            this.m_maximizeButton.OffsetPressedContent = false;
            this.m_maximizeButton.Size = new System.Drawing.Size(24, 16);
            this.m_maximizeButton.StretchImage = true;
            this.m_maximizeButton.TabIndex = 112;
            this.m_maximizeButton.TabStop = false;
            this.m_maximizeButton.Text = "XOXO";
            this.m_maximizeButton.TextDropShadow = false;
            this.m_maximizeButton.UseMnemonic = false;
            this.m_maximizeButton.UseVisualStyleBackColor = false;
            // 
            // m_minimizeButton
            // 
            this.m_minimizeButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.m_minimizeButton.AutoSize = true;
            this.m_minimizeButton.BackColor = System.Drawing.Color.Silver;
            this.m_minimizeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.m_minimizeButton.BorderColor = System.Drawing.Color.Transparent;
            this.m_minimizeButton.BtnState = Intuit.Tax.Installers.Setup.BtnState.Normal;
            this.m_minimizeButton.ButtonValue = 0;
            this.m_minimizeButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_minimizeButton.DrawTextTitle = false;
            this.m_minimizeButton.FlatAppearance.BorderSize = 0;
            this.m_minimizeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_minimizeButton.FocusRectangleEnabled = false;
            this.m_minimizeButton.Image = null;
            this.m_minimizeButton.ImageBorderColor = System.Drawing.Color.Transparent;
            this.m_minimizeButton.ImageBorderEnabled = false;
            this.m_minimizeButton.ImageDropShadow = false;
            this.m_minimizeButton.ImageFocused = null;
            this.m_minimizeButton.ImageInactive = null;
            this.m_minimizeButton.ImageMouseOver = global::Intuit.Tax.Installers.Setup.Properties.Resources.MinimizeButtonDown;
            this.m_minimizeButton.ImageNormal = global::Intuit.Tax.Installers.Setup.Properties.Resources.MinimizeButtonUp;
            this.m_minimizeButton.ImagePressed = global::Intuit.Tax.Installers.Setup.Properties.Resources.MinimizeButtonUp;
            this.m_minimizeButton.InnerBorderColor = System.Drawing.Color.Transparent;
            this.m_minimizeButton.InnerBorderColor_Focus = System.Drawing.Color.Transparent;
            this.m_minimizeButton.InnerBorderColor_MouseOver = System.Drawing.Color.Transparent;
            this.m_minimizeButton.Location = new System.Drawing.Point(613, 9);
            this.m_minimizeButton.Margin = new System.Windows.Forms.Padding(0);
            this.m_minimizeButton.MaximumSize = new System.Drawing.Size(24, 16);
            this.m_minimizeButton.Name = "m_minimizeButton";
            this.m_minimizeButton.OffsetPressedContent = false;
            this.m_minimizeButton.Size = new System.Drawing.Size(24, 16);
            this.m_minimizeButton.StretchImage = true;
            this.m_minimizeButton.TabIndex = 113;
            this.m_minimizeButton.TabStop = false;
            this.m_minimizeButton.Text = "XOXO";
            this.m_minimizeButton.TextDropShadow = false;
            this.m_minimizeButton.UseMnemonic = false;
            this.m_minimizeButton.UseVisualStyleBackColor = false;
            // 
            // m_contentTableLayout
            // 
            this.m_contentTableLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_contentTableLayout.AutoSize = true;
            this.m_contentTableLayout.BackColor = System.Drawing.Color.Transparent;
            this.m_contentTableLayout.ColumnCount = 1;
            this.m_contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 0.0509684F));
            this.m_contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 99.89806F));
            this.m_contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 0.0509684F));
            this.m_contentTableLayout.Location = new System.Drawing.Point(12, 82);
            this.m_contentTableLayout.Margin = new System.Windows.Forms.Padding(0);
            this.m_contentTableLayout.Name = "m_contentTableLayout";
            this.m_contentTableLayout.RowCount = 1;
            this.m_contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 0.0504847F));
            this.m_contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 99.94952F));
            this.m_contentTableLayout.Size = new System.Drawing.Size(677,400);
            this.m_contentTableLayout.TabIndex = 10;
            // 
            // m_homeIconPicture
            // 
            this.m_homeIconPicture.BackColor = System.Drawing.Color.Transparent;
            this.m_homeIconPicture.BackgroundImage = global::Intuit.Tax.Installers.Setup.Properties.Resources.CheckBallIcon;
            this.m_homeIconPicture.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_homeIconPicture.ErrorImage = null;
            this.m_homeIconPicture.Location = new System.Drawing.Point(12, 12);
            this.m_homeIconPicture.Name = "m_homeIconPicture";
            this.m_homeIconPicture.Size = new System.Drawing.Size(127, 34);
            this.m_homeIconPicture.TabIndex = 36;
            this.m_homeIconPicture.TabStop = false;
            this.m_homeIconPicture.Tag = "TurboTax Logo Icon";
            //Apps78625: The Check Bill Icon should also be hidden at start up.
            this.m_homeIconPicture.Visible = false;
            // 
            // m_progressBar
            // 
            this.m_progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_progressBar.BackColor = System.Drawing.Color.Transparent;
            this.m_progressBar.BackgroundColor = System.Drawing.Color.Gainsboro;
            this.m_progressBar.Location = new System.Drawing.Point(527, 36);
            this.m_progressBar.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.m_progressBar.MaxValue = 120;
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Size = new System.Drawing.Size(163, 18);
            this.m_progressBar.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(211)))), ((int)(((byte)(40)))));
            this.m_progressBar.TabIndex = 15;
            this.m_progressBar.Tag = "Progress Bar";
            this.m_progressBar.Visible = false;
            // 
            // InstallerParentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::Intuit.Tax.Installers.Setup.Properties.Resources.formbackground;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(700, 500);
            this.ControlBox = true;
            this.Controls.Add(this.m_homeIconPicture);
            this.Controls.Add(this.m_contentTableLayout);
            this.Controls.Add(this.m_progressBar);
            this.Controls.Add(this.m_maximizeButton);
            this.Controls.Add(this.m_minimizeButton);
            this.Controls.Add(this.m_headerTextLabel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = global::Intuit.Tax.Installers.Setup.Properties.Resources.ApplicationIcon;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(700, 500);
            this.Name = "InstallerParentForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TurboTax 2018 Installer";
            this.TransparencyKey = System.Drawing.Color.HotPink;
            this.Controls.SetChildIndex(this.m_headerTextLabel, 0);
            this.Controls.SetChildIndex(this.m_minimizeButton, 0);
            this.Controls.SetChildIndex(this.m_maximizeButton, 0);
            this.Controls.SetChildIndex(this.m_progressBar, 0);
            this.Controls.SetChildIndex(this.m_contentTableLayout, 0);
            this.Controls.SetChildIndex(this.m_exitButton, 0);
            this.Controls.SetChildIndex(this.m_homeIconPicture, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_homeIconPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
