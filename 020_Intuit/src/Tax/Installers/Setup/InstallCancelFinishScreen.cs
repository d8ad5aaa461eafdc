/*
 * Builds the installer's final screen for a cancelled or failed install. Back, Next and Cancel are
 * hidden, so the exit button is the only way forward. The constructor picks the title from the
 * ADDFEATURE runtime variable and shows the log-folder button only when MSI logging is verbose.
 * Callers then fill in the texts through the setters. setErrorDescription with an
 * InstallationError can also append a "Learn more" link that opens the solution URL. Once the
 * screen is on the form, the form's close button is enabled and the exit button calls
 * Owner.exitUI(true).
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

namespace Intuit.Tax.Installers.Setup
{
  public class InstallCancelFinishScreen : InstallerScreen
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label m_cancelInstallLabel;
    private System.Windows.Forms.PictureBox m_warningIconPictureBox;
    private TransparentLabel m_exitMessageLabel;
    private System.Windows.Forms.LinkLabel m_rollbackErrorDescriptionLabel;
    protected BitmapButton m_exitButton;
    private System.Windows.Forms.Label m_errorCodeLabel;
    protected BitmapButton m_showLogFilesButton;
    public string SolutionsUrl { get; set;}

    public InstallCancelFinishScreen(IInstallerScreenOwner owner, string name, string prev, string next)
      : base(owner, name, prev, next)
    {
      InitializeComponent();

      // Height 0 leaves the height unlimited, so the auto-sized title wraps within the panel width
      // minus 134 pixels. This replaces the full-panel-width limit set in InitializeComponent.
      m_exitMessageLabel.MaximumSize = new Size(m_screenContentPanel.Size.Width - 134, 0);
      
      this.showControlWithTag(m_buttonAreaBackground, "Back", false);
      this.showControlWithTag(m_buttonAreaBackground, "Next", false);
      this.showControlWithTag(m_buttonAreaBackground, "Cancel", false);

      RuntimeVariable addFeatureVar = Owner.getInstallVariableForKey<RuntimeVariable>("ADDFEATURE") as RuntimeVariable;
      // The variable's value is compared as text, so only a value whose ToString() is exactly "2"
      // switches the title. A later setErrorDescription or setMessageLabel call overwrites this
      // text.
      if (addFeatureVar != null && addFeatureVar.Value.ToString() == "2")
      {
          m_exitMessageLabel.Text = "BravoTor 2018 Update Process Interrupted";
      }

      if (this.Owner != null && ApplicationUtils.isVerboseLoggingMode(this.Owner.getInstallVariableForKey<MsiInstallVariable>("MSILOGLEVEL") as MsiInstallVariable))
      {
          m_showLogFilesButton.Visible = true;
      }
      else
      {
          m_showLogFilesButton.Visible = false;
      }
      
      // Makes the exit button the screen's default control in place of the hidden navigation
      // buttons.
      m_defaultControl = this.m_exitButton;
    }

    /// <summary>
    /// Sets two strings. One for the top lable for title.
    /// The second is a more detailed message on the screen.
    /// </summary>
    public void setErrorDescription(InstallationError error, bool displayHelpLink = false)
    {
        m_exitMessageLabel.Text = error.ErrorDescription;
        m_rollbackErrorDescriptionLabel.Text = error.ErrorDetails;
        m_errorCodeLabel.Text = "Error Code: " + error.ErrorCode;
        // SolutionsUrl is kept even when no link is shown.
        SolutionsUrl = error.ErrorSolutionURL;
        if(displayHelpLink && !string.IsNullOrWhiteSpace(error.ErrorSolutionURL)) 
        {
            m_rollbackErrorDescriptionLabel.Text = m_rollbackErrorDescriptionLabel.Text + "Learn more";
            // The link starts where "Learn more" begins and carries the URL as LinkData. For
            // example, details of 20 characters give a 30-character text and a link start of 20. A
            // second call appends the text again and adds another handler.
            m_rollbackErrorDescriptionLabel.Links.Add(m_rollbackErrorDescriptionLabel.Text.Length - "Learn more".Length, m_rollbackErrorDescriptionLabel.Text.Length, error.ErrorSolutionURL);
            m_rollbackErrorDescriptionLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(ErrorLink_Clicked);
        }
    }

    /// <summary>
    /// Launches URL in system default browser
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ErrorLink_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Clicks with no link data, or with data that is not an absolute well-formed URI, are
        // ignored without any message.
        if (e == null || e.Link == null || e.Link.LinkData == null)
        {
            return;
        }

        string solutionURL = e.Link.LinkData as string;
        if (solutionURL == null || !Uri.IsWellFormedUriString(solutionURL, UriKind.Absolute))
        {
            return;
        }
        
        // The browser is launched only if the connectivity check passes. Both this check failing
        // and a launch failure are only written to the log.
        if(ApplicationUtils.CheckInternetConnection(this))
        {
            try
            {
                Process.Start(solutionURL);
            }
            catch (Exception inner)
            {
                ApplicationUtils.WriteLiteLog(string.Format("Failed to open url using default browser with error {0}", inner));
            }
        }
        else
        {
            ApplicationUtils.WriteLiteLog("CheckInternetConnection function faield");
        }
    }
    public void setErrorDescription(String label)
    {
      // Replaces only the details text and leaves any existing link entries untouched.
      m_rollbackErrorDescriptionLabel.Text = label;
    }

    public void setExitButtonLabel(String label)
    {
      m_exitButton.Tag = label;
      // The "&" prefix makes the first letter an Alt mnemonic. Tag keeps the label without it.
      m_exitButton.Text = "&" + label;
    }

    public void setMessageLabel(String label)
    {
      m_exitMessageLabel.Text = label;
    }

    public void setCodeLabel(uint error, String label)
    {
      // For example, setCodeLabel(1603, "abc") shows "Error Code: 1603(abc)", with no space before
      // the parenthesis.
      m_errorCodeLabel.Text = "Error Code: " + error + "(" + label + ")";
    }

    public void hideWarningIcon()
    {
      m_warningIconPictureBox.Hide();
    }

    public void hideErrorDescription()
    {
      m_rollbackErrorDescriptionLabel.Hide();
    }

    private void exitRollbackButton_Click(Object sender, EventArgs e)
    {
      Owner.exitUI(true);
    }

    public override void screenAddedToForm(Form owner)
    {
      base.screenAddedToForm(owner);

      // Runs after the base handling so these owner and window settings are in place whenever this
      // screen is shown.
      Owner.ForceClose = true;
      Owner.ParentWindow.toggleFormCloseButton(true);
      this.m_exitButton.Visible = true;
    }

    // Shows the user the folder that holds the installer log files
    private void showLogFolderInExplorer( object sender, EventArgs e)
    {  
       // Call flush to make sure the logs are written out to the log file on disk
       System.Diagnostics.Trace.Flush();

       // Launch Explorer with the log file directory path
       Process.Start("explorer.exe", ApplicationUtils.getLogFilesParentFolder());
    }

    #region Component Designer generated code
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Releases the designer component container only on an explicit dispose, then lets the base
      // release the rest.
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
    private void InitializeComponent()
    {
      this.m_cancelInstallLabel = new System.Windows.Forms.Label();
      this.m_warningIconPictureBox = new System.Windows.Forms.PictureBox();
      this.m_exitMessageLabel = new Intuit.Tax.Installers.Setup.TransparentLabel();
      this.m_rollbackErrorDescriptionLabel = new System.Windows.Forms.LinkLabel();
      this.m_exitButton = new Intuit.Tax.Installers.Setup.BitmapButton();
      this.m_errorCodeLabel = new System.Windows.Forms.Label();
      this.m_showLogFilesButton = new Intuit.Tax.Installers.Setup.BitmapButton();
      this.m_buttonAreaBackground.SuspendLayout();
      this.m_screenContentPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_warningIconPictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // m_buttonAreaBackground
      // 
      this.m_buttonAreaBackground.Controls.Add(this.m_exitButton);
      this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_defaultControl, 0);
      this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_exitButton, 0);
      this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_backButton, 0);
      this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_cancelButton, 0);
      // 
      // m_screenContentPanel
      // 
      this.m_screenContentPanel.Controls.Add(this.m_showLogFilesButton);
      this.m_screenContentPanel.Controls.Add(this.m_errorCodeLabel);
      this.m_screenContentPanel.Controls.Add(this.m_rollbackErrorDescriptionLabel);
      this.m_screenContentPanel.Controls.Add(this.m_exitMessageLabel);
      this.m_screenContentPanel.Controls.Add(this.m_warningIconPictureBox);
      // 
      // m_cancelInstallLabel
      // 
      this.m_cancelInstallLabel.Location = new System.Drawing.Point(54, 110);
      this.m_cancelInstallLabel.Name = "m_cancelInstallLabel";
      this.m_cancelInstallLabel.Size = new System.Drawing.Size(400, 35);
      this.m_cancelInstallLabel.TabIndex = 3;
      this.m_cancelInstallLabel.Text = "BravoTor successfully rolled back its installation. You can safely exit the inst" +
          "aller...";
      // 
      // m_warningIconPictureBox
      // 
      this.m_warningIconPictureBox.BackColor = System.Drawing.Color.White;
      this.m_warningIconPictureBox.BackgroundImage = global::Intuit.Tax.Installers.Setup.Properties.Resources.ErrorIcon;
      this.m_warningIconPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.m_warningIconPictureBox.Location = new System.Drawing.Point(82, 37);
      this.m_warningIconPictureBox.Name = "m_warningIconPictureBox";
      this.m_warningIconPictureBox.Size = new System.Drawing.Size(36, 36);
      this.m_warningIconPictureBox.TabIndex = 3;
      this.m_warningIconPictureBox.TabStop = false;
      // 
      // m_exitMessageLabel
      // 
      this.m_exitMessageLabel.AutoSize = true;
      this.m_exitMessageLabel.BackColor = System.Drawing.Color.Transparent;
      this.m_exitMessageLabel.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_exitMessageLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(57)))), ((int)(((byte)(166)))));
      this.m_exitMessageLabel.Location = new System.Drawing.Point(146, 37);
      this.m_exitMessageLabel.MaximumSize = new System.Drawing.Size(this.m_screenContentPanel.Size.Width, 0);
      this.m_exitMessageLabel.Name = "m_exitMessageLabel";
      this.m_exitMessageLabel.Size = new System.Drawing.Size(221, 22);
      this.m_exitMessageLabel.TabIndex = 4;
      this.m_exitMessageLabel.Text = "Installation Interrupted";
      this.m_exitMessageLabel.TransparentBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(253)))));
      // 
      // m_rollbackErrorDescriptionLabel
      // 
      this.m_rollbackErrorDescriptionLabel.AutoEllipsis = true;
      this.m_rollbackErrorDescriptionLabel.AutoSize = true;
      this.m_rollbackErrorDescriptionLabel.BackColor = System.Drawing.Color.Transparent;
      this.m_rollbackErrorDescriptionLabel.Cursor = System.Windows.Forms.Cursors.Arrow;
      this.m_rollbackErrorDescriptionLabel.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_rollbackErrorDescriptionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(67)))), ((int)(((byte)(67)))));
      this.m_rollbackErrorDescriptionLabel.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
      this.m_rollbackErrorDescriptionLabel.Location = new System.Drawing.Point(146, 89);
      this.m_rollbackErrorDescriptionLabel.MaximumSize = new System.Drawing.Size(520, 82);
      this.m_rollbackErrorDescriptionLabel.Name = "m_rollbackErrorDescriptionLabel";
      this.m_rollbackErrorDescriptionLabel.Size = new System.Drawing.Size(390, 45);
      this.m_rollbackErrorDescriptionLabel.TabIndex = 6;
      this.m_rollbackErrorDescriptionLabel.Text = "The process was interrupted before BravoTor 2018 could be installed.\r\n\r\nThe erro" +
          "r message below indicates the reason for installation failure.";
      // 
      // m_exitButton
      // 
      this.m_exitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_exitButton.AutoSize = true;
      this.m_exitButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.m_exitButton.BackColor = System.Drawing.Color.LightSkyBlue;
      this.m_exitButton.BorderColor = System.Drawing.Color.SteelBlue;
      this.m_exitButton.BtnState = Intuit.Tax.Installers.Setup.BtnState.Normal;
      this.m_exitButton.ButtonValue = 0;
      this.m_exitButton.Cursor = System.Windows.Forms.Cursors.Hand;
      this.m_exitButton.DrawTextTitle = true;
      this.m_exitButton.FocusRectangleEnabled = true;
      this.m_exitButton.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_exitButton.ForeColor = System.Drawing.Color.Black;
      this.m_exitButton.Image = null;
      this.m_exitButton.ImageBorderColor = System.Drawing.Color.SteelBlue;
      this.m_exitButton.ImageBorderEnabled = false;
      this.m_exitButton.ImageDropShadow = false;
      this.m_exitButton.ImageFocused = null;
      this.m_exitButton.ImageInactive = null;
      this.m_exitButton.ImageMouseOver = null;
      this.m_exitButton.ImageNormal = null;
      this.m_exitButton.ImagePressed = null;
      this.m_exitButton.InnerBorderColor = System.Drawing.Color.SteelBlue;
      this.m_exitButton.InnerBorderColor_Focus = System.Drawing.Color.SteelBlue;
      this.m_exitButton.InnerBorderColor_MouseOver = System.Drawing.Color.SteelBlue;
      this.m_exitButton.Location = new System.Drawing.Point(587, 18);
      this.m_exitButton.MinimumSize = new System.Drawing.Size(74, 29);
      this.m_exitButton.Name = "m_exitButton";
      this.m_exitButton.OffsetPressedContent = false;
      this.m_exitButton.Size = new System.Drawing.Size(74, 29);
      this.m_exitButton.StretchImage = false;
      this.m_exitButton.TabIndex = 0;
      this.m_exitButton.Tag = "Finish";
      this.m_exitButton.Text = "&Finish";
      this.m_exitButton.TextDropShadow = false;
      this.m_exitButton.UseVisualStyleBackColor = false;
      this.m_exitButton.Click += new System.EventHandler(this.exitRollbackButton_Click);
      // 
      // m_errorCodeLabel
      // 
      this.m_errorCodeLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.m_errorCodeLabel.AutoSize = true;
      this.m_errorCodeLabel.BackColor = System.Drawing.Color.Transparent;
      this.m_errorCodeLabel.Cursor = System.Windows.Forms.Cursors.Arrow;
      this.m_errorCodeLabel.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_errorCodeLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(67)))), ((int)(((byte)(67)))));
      this.m_errorCodeLabel.Location = new System.Drawing.Point(147, 164);
      this.m_errorCodeLabel.MaximumSize = new System.Drawing.Size(520, 82);
      this.m_errorCodeLabel.Name = "m_errorCodeLabel";
      this.m_errorCodeLabel.Size = new System.Drawing.Size(98, 15);
      this.m_errorCodeLabel.TabIndex = 14;
      this.m_errorCodeLabel.Text = "Error code: 1601";
      // 
      // m_showLogFilesButton
      // 
      this.m_showLogFilesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
      this.m_showLogFilesButton.AutoSize = true;
      this.m_showLogFilesButton.BackColor = System.Drawing.Color.LightSkyBlue;
      this.m_showLogFilesButton.BorderColor = System.Drawing.Color.SteelBlue;
      this.m_showLogFilesButton.BtnState = Intuit.Tax.Installers.Setup.BtnState.Normal;
      this.m_showLogFilesButton.ButtonValue = 0;
      this.m_showLogFilesButton.Cursor = System.Windows.Forms.Cursors.Hand;
      this.m_showLogFilesButton.DrawTextTitle = true;
      this.m_showLogFilesButton.FocusRectangleEnabled = true;
      this.m_showLogFilesButton.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_showLogFilesButton.ForeColor = System.Drawing.Color.Black;
      this.m_showLogFilesButton.Image = null;
      this.m_showLogFilesButton.ImageBorderColor = System.Drawing.Color.SteelBlue;
      this.m_showLogFilesButton.ImageBorderEnabled = false;
      this.m_showLogFilesButton.ImageDropShadow = false;
      this.m_showLogFilesButton.ImageFocused = null;
      this.m_showLogFilesButton.ImageInactive = null;
      this.m_showLogFilesButton.ImageMouseOver = null;
      this.m_showLogFilesButton.ImageNormal = null;
      this.m_showLogFilesButton.ImagePressed = null;
      this.m_showLogFilesButton.InnerBorderColor = System.Drawing.Color.SteelBlue;
      this.m_showLogFilesButton.InnerBorderColor_Focus = System.Drawing.Color.SteelBlue;
      this.m_showLogFilesButton.InnerBorderColor_MouseOver = System.Drawing.Color.SteelBlue;
      this.m_showLogFilesButton.Location = new System.Drawing.Point(149, 250);
      this.m_showLogFilesButton.Name = "m_showLogFilesButton";
      this.m_showLogFilesButton.OffsetPressedContent = false;
      this.m_showLogFilesButton.Size = new System.Drawing.Size(174, 26);
      this.m_showLogFilesButton.StretchImage = false;
      this.m_showLogFilesButton.TabIndex = 10;
      this.m_showLogFilesButton.Tag = "Show Log Files";
      this.m_showLogFilesButton.Text = "&Show Log Files Folder";
      this.m_showLogFilesButton.TextDropShadow = false;
      this.m_showLogFilesButton.UseVisualStyleBackColor = false;
      this.m_showLogFilesButton.Visible = false;
      this.m_showLogFilesButton.Click += new System.EventHandler(this.showLogFolderInExplorer);
      // 
      // InstallCancelFinishScreen
      // 
      this.Controls.Add(this.m_cancelInstallLabel);
      this.Name = "InstallCancelFinishScreen";
      this.Tag = "InstallCancelFinishScreen";
      this.Controls.SetChildIndex(this.m_cancelInstallLabel, 0);
      this.Controls.SetChildIndex(this.m_buttonAreaBackground, 0);
      this.Controls.SetChildIndex(this.m_screenContentPanel, 0);
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.m_buttonAreaBackground.ResumeLayout(false);
      this.m_buttonAreaBackground.PerformLayout();
      this.m_screenContentPanel.ResumeLayout(false);
      this.m_screenContentPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_warningIconPictureBox)).EndInit();
      this.ResumeLayout(false);

        }
    #endregion
    }
}
