/*
 * A wizard page: a user control with a content panel on top and a button strip below holding Next,
 * Back and Cancel. Each screen stores its own name and the names of the screens before and after
 * it, and its button handlers pass those names to the owner, which switches screens, shows help or
 * exits. The constructor captures the Next button as the default control once the layout is built.
 * After adding the screen, the owner calls screenAddedToForm so focus lands there.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    [Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(System.ComponentModel.Design.IDesigner))]
    public class InstallerScreen : System.Windows.Forms.UserControl, IInstallerScreen
    {
        /// <summary>
        /// Passes null for owner and all three names, so no ParentChanged hook is attached and the
        /// click handlers have no owner to call.
        /// </summary>
        public InstallerScreen() : this(null, null, null, null) { }

        public InstallerScreen(IInstallerScreenOwner owner, string name, string prev, string next)
        {
            // Must run before InitializeComponent, which sets BackColor to Transparent; WinForms
            // throws ArgumentException for a transparent back color unless this style is on.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            InitializeComponent();
            
            m_owner = owner;
            m_screenName = name;
            m_prevScreenName = prev;
            m_nextScreenName = next;
            // This must follow InitializeComponent, because m_nextButton is only created there.
            // Setting AcceptButton makes Enter in the parent window act as Next: that of the
            // screen shown, set as it is added (Mono's form throws when Enter activates a button
            // it does not hold).
            m_defaultControl = m_nextButton;
            // The handler runs on every parent change but sets AcceptButton only when the screen
            // has just gained a parent, not when it is removed.
            if ((m_owner != null) && (m_owner.ParentWindow != null))
                ParentChanged += (sender, e) => { if (Parent != null) m_owner.ParentWindow.AcceptButton = m_nextButton; };
        }

        private IInstallerScreenOwner m_owner;
        private string m_screenName;
        private string m_prevScreenName;
        private string m_nextScreenName;

        public IInstallerScreenOwner Owner
        {
            get { return m_owner; }
        }

        public string ScreenName
        {
            get { return m_screenName; }
        }

        /// <summary>
        /// Settable after construction; nextButton_Click reads the field at click time, so a new
        /// value applies to the next click.
        /// </summary>
        public string NextScreenName
        {
            get { return m_nextScreenName;  }
            set { m_nextScreenName = value; }
        }

        public string PrevScreenName
        {
            get { return m_prevScreenName;  }
            set { m_prevScreenName = value; }
        }

        #region Event Handlers

        protected virtual void nextButton_Click(object sender, EventArgs e)
        {
            this.Owner.displayInstallerScreen(this, m_nextScreenName, false);
        }

        protected virtual void backButton_Click(object sender, EventArgs e)
        {
            this.Owner.displayInstallerScreen(this, m_prevScreenName, false);
        }

        protected virtual void helpButton_Click(object sender, EventArgs e)
        {
            this.Owner.displayHelpTopicForScreen(this, m_screenName);
        }

        protected virtual void exitButton_Click(object sender, EventArgs e)
        {
            this.Owner.exitUI(false);
        }

        protected void showControlWithTag(Control parent, string tagname, bool show)
        {
            Control con = getControlWithTag(parent, tagname);
            if (con != null)
                con.Visible = show;
        }
        
        protected void enableControlWithTag(Control parent, string tagname, bool enable)
        {
            Control con = getControlWithTag(parent, tagname);
            if (con != null)
                con.Enabled = enable;
        }

        /// <summary>
        /// Searches only the direct children of parent, or of this control when parent is null, and
        /// returns the first match, so duplicate tags shadow later ones; non-string tags are
        /// skipped. Example: getControlWithTag(null, "Next") returns null because the Next button
        /// sits inside m_buttonAreaBackground; passing that panel finds it.
        /// </summary>
        public Control getControlWithTag(Control parent, string tagname)
        {
            Control.ControlCollection childControls = null;
            
            if (parent != null)
                childControls = parent.Controls;
            else
                childControls = this.Controls;
            
            foreach (Control con in childControls)
            {
                string testtag = con.Tag as string;
                if ((testtag != null) && (testtag == tagname))
                    return con;
            }
            return null;
        }

        /// <summary>
        /// The key code is not checked, so any key pressed while the button has focus triggers the
        /// Next action.
        /// </summary>
        protected virtual void nextButton_KeyDown(object sender, KeyEventArgs e)
        {
            this.nextButton_Click(sender, e);
        }

        protected virtual void backButton_KeyDown(object sender, KeyEventArgs e)
        {
            this.backButton_Click(sender, e);
        }

        protected virtual void cancelButton_KeyDown(object sender, KeyEventArgs e)
        {
            this.exitButton_Click(sender, e);
        }
        

        #endregion

        private void setFocusOnDefaultControl()
        {
            m_defaultControl.Focus();
        }

        /// <summary>
        /// The form argument is not used here; an override must call the base method to keep focus
        /// on the default control.
        /// </summary>
        public virtual void screenAddedToForm(Form owner)
        {
            setFocusOnDefaultControl();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.Panel m_buttonAreaBackground;
        protected System.Windows.Forms.Control m_defaultControl;
        /// <summary>
        /// Content panel spans y 0 to 333 and the button strip starts at 329, overlapping by 4
        /// pixels; 329 plus the strip's 62 gives the control's height of 391.
        /// </summary>
        protected System.Windows.Forms.Panel m_screenContentPanel;
        protected BitmapButton m_nextButton;
        protected BitmapButton m_cancelButton;
        protected BitmapButton m_backButton;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_buttonAreaBackground = new System.Windows.Forms.Panel();
            this.m_cancelButton = new Intuit.Tax.Installers.Setup.BitmapButton();
            this.m_backButton = new Intuit.Tax.Installers.Setup.BitmapButton();
            this.m_nextButton = new Intuit.Tax.Installers.Setup.BitmapButton();
            this.m_screenContentPanel = new System.Windows.Forms.Panel();
            this.m_buttonAreaBackground.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_buttonAreaBackground
            // 
            this.m_buttonAreaBackground.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_buttonAreaBackground.BackColor = System.Drawing.Color.Transparent;
            this.m_buttonAreaBackground.BackgroundImage = global::Intuit.Tax.Installers.Setup.Properties.Resources.ScreenTaskbar;
            this.m_buttonAreaBackground.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_buttonAreaBackground.Controls.Add(this.m_cancelButton);
            this.m_buttonAreaBackground.Controls.Add(this.m_backButton);
            this.m_buttonAreaBackground.Controls.Add(this.m_nextButton);
            this.m_buttonAreaBackground.Location = new System.Drawing.Point(0, 329);
            this.m_buttonAreaBackground.Name = "m_buttonAreaBackground";
            this.m_buttonAreaBackground.Size = new System.Drawing.Size(676, 62);
            this.m_buttonAreaBackground.TabIndex = 8;
            this.m_buttonAreaBackground.Tag = "View Separator Two";
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_cancelButton.AutoSize = true;
            this.m_cancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_cancelButton.BackColor = System.Drawing.Color.LightGray;
            this.m_cancelButton.BorderColor = System.Drawing.Color.DarkGray;
            this.m_cancelButton.BtnState = Intuit.Tax.Installers.Setup.BtnState.Normal;
            this.m_cancelButton.ButtonValue = 0;
            this.m_cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_cancelButton.DrawTextTitle = true;
            this.m_cancelButton.FocusRectangleEnabled = true;
            this.m_cancelButton.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cancelButton.ForeColor = System.Drawing.Color.Black;
            this.m_cancelButton.Image = null;
            this.m_cancelButton.ImageBorderColor = System.Drawing.Color.DarkGray;
            this.m_cancelButton.ImageBorderEnabled = false;
            this.m_cancelButton.ImageDropShadow = false;
            this.m_cancelButton.ImageFocused = null;
            this.m_cancelButton.ImageInactive = null;
            this.m_cancelButton.ImageMouseOver = null;
            this.m_cancelButton.ImageNormal = null;
            this.m_cancelButton.ImagePressed = null;
            this.m_cancelButton.InnerBorderColor = System.Drawing.Color.DarkGray;
            this.m_cancelButton.InnerBorderColor_Focus = System.Drawing.Color.DarkGray;
            this.m_cancelButton.InnerBorderColor_MouseOver = System.Drawing.Color.DarkGray;
            this.m_cancelButton.Location = new System.Drawing.Point(14, 18);
            this.m_cancelButton.MinimumSize = new System.Drawing.Size(74, 29);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.OffsetPressedContent = false;
            this.m_cancelButton.Size = new System.Drawing.Size(74, 29);
            this.m_cancelButton.StretchImage = false;
            this.m_cancelButton.TabIndex = 1;
            this.m_cancelButton.Tag = "Cancel";
            this.m_cancelButton.Text = "&Cancel";
            this.m_cancelButton.TextDropShadow = false;
            this.m_cancelButton.UseVisualStyleBackColor = false;
            this.m_cancelButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // m_backButton
            // 
            this.m_backButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_backButton.AutoSize = true;
            this.m_backButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_backButton.BackColor = System.Drawing.Color.LightGray;
            this.m_backButton.BorderColor = System.Drawing.Color.DarkGray;
            this.m_backButton.BtnState = Intuit.Tax.Installers.Setup.BtnState.Normal;
            this.m_backButton.ButtonValue = 0;
            this.m_backButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_backButton.DrawTextTitle = true;
            this.m_backButton.FocusRectangleEnabled = true;
            this.m_backButton.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_backButton.ForeColor = System.Drawing.Color.Black;
            this.m_backButton.Image = null;
            this.m_backButton.ImageBorderColor = System.Drawing.Color.DarkGray;
            this.m_backButton.ImageBorderEnabled = false;
            this.m_backButton.ImageDropShadow = false;
            this.m_backButton.ImageFocused = null;
            this.m_backButton.ImageInactive = null;
            this.m_backButton.ImageMouseOver = null;
            this.m_backButton.ImageNormal = null;
            this.m_backButton.ImagePressed = null;
            this.m_backButton.InnerBorderColor = System.Drawing.Color.DarkGray;
            this.m_backButton.InnerBorderColor_Focus = System.Drawing.Color.DarkGray;
            this.m_backButton.InnerBorderColor_MouseOver = System.Drawing.Color.DarkGray;
            this.m_backButton.Location = new System.Drawing.Point(505, 18);
            this.m_backButton.MinimumSize = new System.Drawing.Size(74, 29);
            this.m_backButton.Name = "m_backButton";
            this.m_backButton.OffsetPressedContent = false;
            this.m_backButton.Size = new System.Drawing.Size(74, 29);
            this.m_backButton.StretchImage = false;
            this.m_backButton.TabIndex = 2;
            this.m_backButton.Tag = "Back";
            this.m_backButton.Text = "&Back";
            this.m_backButton.TextDropShadow = false;
            this.m_backButton.UseVisualStyleBackColor = false;
            this.m_backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // m_nextButton
            // 
            this.m_nextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_nextButton.AutoSize = true;
            this.m_nextButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_nextButton.BackColor = System.Drawing.Color.LightSkyBlue;
            this.m_nextButton.BorderColor = System.Drawing.Color.SteelBlue;
            this.m_nextButton.BtnState = Intuit.Tax.Installers.Setup.BtnState.Normal;
            this.m_nextButton.ButtonValue = 0;
            this.m_nextButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_nextButton.DrawTextTitle = true;
            this.m_nextButton.FocusRectangleEnabled = true;
            this.m_nextButton.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_nextButton.ForeColor = System.Drawing.Color.Black;
            this.m_nextButton.Image = null;
            this.m_nextButton.ImageBorderColor = System.Drawing.Color.SteelBlue;
            this.m_nextButton.ImageBorderEnabled = false;
            this.m_nextButton.ImageDropShadow = false;
            this.m_nextButton.ImageFocused = null;
            this.m_nextButton.ImageInactive = null;
            this.m_nextButton.ImageMouseOver = null;
            this.m_nextButton.ImageNormal = null;
            this.m_nextButton.ImagePressed = null;
            this.m_nextButton.InnerBorderColor = System.Drawing.Color.SteelBlue;
            this.m_nextButton.InnerBorderColor_Focus = System.Drawing.Color.SteelBlue;
            this.m_nextButton.InnerBorderColor_MouseOver = System.Drawing.Color.SteelBlue;
            this.m_nextButton.Location = new System.Drawing.Point(587, 18);
            this.m_nextButton.MinimumSize = new System.Drawing.Size(74, 29);
            this.m_nextButton.Name = "m_nextButton";
            this.m_nextButton.OffsetPressedContent = false;
            this.m_nextButton.Size = new System.Drawing.Size(74, 29);
            this.m_nextButton.StretchImage = false;
            this.m_nextButton.TabIndex = 0;
            this.m_nextButton.Tag = "Next";
            this.m_nextButton.Text = "&Next";
            this.m_nextButton.TextDropShadow = false;
            this.m_nextButton.UseVisualStyleBackColor = false;
            this.m_nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // m_screenContentPanel
            // 
            this.m_screenContentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_screenContentPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_screenContentPanel.BackgroundImage = global::Intuit.Tax.Installers.Setup.Properties.Resources.ScreenBackground;
            this.m_screenContentPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_screenContentPanel.Location = new System.Drawing.Point(0, 0);
            this.m_screenContentPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_screenContentPanel.Name = "m_screenContentPanel";
            this.m_screenContentPanel.Size = new System.Drawing.Size(676, 333);
            this.m_screenContentPanel.TabIndex = 9;
            this.m_screenContentPanel.Tag = "ScreenContentPanel";
            // 
            // InstallerScreen
            // 
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.m_buttonAreaBackground);
            this.Controls.Add(this.m_screenContentPanel);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "InstallerScreen";
            this.Size = new System.Drawing.Size(676, 391);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
