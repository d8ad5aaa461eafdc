using System.Windows.Forms;
using System.Drawing;
using System;
namespace Intuit.Tax.Installers.Setup
{
    partial class InstallErrorRollbackScreen : InstallerScreen
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.m_errorRollbackProgressBar = new HBProgressBar();
            this.m_rollbackErrorDescriptionLabel = new System.Windows.Forms.LinkLabel();
            this.m_errorMessageLabel = new System.Windows.Forms.Label();
            this.m_warningIconPictureBox = new System.Windows.Forms.PictureBox();
            this.m_errorCodeLabel = new System.Windows.Forms.Label();
            this.m_exitButton = new BitmapButton();
            this.m_showLogFilesButton = new BitmapButton();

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
            this.m_screenContentPanel.Controls.Add(this.m_rollbackErrorDescriptionLabel);
            this.m_screenContentPanel.Controls.Add(this.m_errorCodeLabel);
            this.m_screenContentPanel.Controls.Add(this.m_errorMessageLabel);
            this.m_screenContentPanel.Controls.Add(this.m_warningIconPictureBox);
            this.m_screenContentPanel.Controls.Add(this.m_errorRollbackProgressBar);
            //
            // m_errorRollbackProgressBar
            //
            this.m_errorRollbackProgressBar.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.m_errorRollbackProgressBar.BackColor = System.Drawing.Color.Transparent;
            this.m_errorRollbackProgressBar.BackgroundColor = System.Drawing.Color.Gainsboro;
            this.m_errorRollbackProgressBar.Location = new System.Drawing.Point(138, 85);
            this.m_errorRollbackProgressBar.MaxValue = 700;
            this.m_errorRollbackProgressBar.Name = "m_errorRollbackProgressBar";
            this.m_errorRollbackProgressBar.ShowProgressText = false;
            this.m_errorRollbackProgressBar.Size = new System.Drawing.Size(400, 20);
            this.m_errorRollbackProgressBar.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(211)))), ((int)(((byte)(40)))));
            this.m_errorRollbackProgressBar.TabIndex = 36;
            this.m_errorRollbackProgressBar.Tag = "RollbackProgress";
            //
            // m_rollbackErrorDescriptionLabel
            //
            this.m_rollbackErrorDescriptionLabel.AutoEllipsis = true;
            this.m_rollbackErrorDescriptionLabel.AutoSize = true;
            this.m_rollbackErrorDescriptionLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_rollbackErrorDescriptionLabel.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.m_rollbackErrorDescriptionLabel.Font = FontManager.Instance.GetUIFont("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_rollbackErrorDescriptionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(67)))), ((int)(((byte)(67)))));
            this.m_rollbackErrorDescriptionLabel.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.m_rollbackErrorDescriptionLabel.Location = new System.Drawing.Point(135, 125);
            this.m_rollbackErrorDescriptionLabel.MaximumSize = new System.Drawing.Size(520, 82);
            this.m_rollbackErrorDescriptionLabel.Name = "m_rollbackErrorDescriptionLabel";
            this.m_rollbackErrorDescriptionLabel.Size = new System.Drawing.Size(400, 30);
            this.m_rollbackErrorDescriptionLabel.TabIndex = 12;
            this.m_rollbackErrorDescriptionLabel.Text = "The Windows Installer has insufficient privileges to access install folder.\r\nInsta" +
    "ll TurboTax again, and select a different installation folder.\r\n";
            //
            // m_errorMessageLabel
            //
            this.m_errorMessageLabel.AutoSize = true;
            this.m_errorMessageLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_errorMessageLabel.Font = FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_errorMessageLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), 57, ((int)(((byte)(166)))));
            this.m_errorMessageLabel.Location = new System.Drawing.Point(134, 43);
            this.m_errorMessageLabel.MaximumSize = new System.Drawing.Size(
                m_screenContentPanel.Size.Width,
                0);
            this.m_errorMessageLabel.Name = "m_errorMessageLabel";
            this.m_errorMessageLabel.Size = new System.Drawing.Size(226, 22);
            this.m_errorMessageLabel.TabIndex = 11;
            this.m_errorMessageLabel.Text = "Folder Name is Invalid";
            //
            // m_warningIconPictureBox
            //
            this.m_warningIconPictureBox.BackColor = System.Drawing.Color.White;
            this.m_warningIconPictureBox.BackgroundImage = global::Intuit.Tax.Installers.Setup.Properties.Resources.ErrorIcon;
            this.m_warningIconPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_warningIconPictureBox.Location = new System.Drawing.Point(70, 34);
            this.m_warningIconPictureBox.Name = "m_warningIconPictureBox";
            this.m_warningIconPictureBox.Size = new System.Drawing.Size(36, 36);
            this.m_warningIconPictureBox.TabIndex = 10;
            this.m_warningIconPictureBox.TabStop = false;
            //
            // m_errorCodeLabel
            //
            this.m_errorCodeLabel.Anchor = AnchorStyles.Left;
            this.m_errorCodeLabel.AutoSize = true;
            this.m_errorCodeLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_errorCodeLabel.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.m_errorCodeLabel.Font = FontManager.Instance.GetUIFont("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_errorCodeLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(67)))), ((int)(((byte)(67)))));
            this.m_errorCodeLabel.Location = new System.Drawing.Point(135, 215);
            this.m_errorCodeLabel.MaximumSize = new System.Drawing.Size(520, 82);
            this.m_errorCodeLabel.Name = "m_errorCodeLabel";
            this.m_errorCodeLabel.Size = new System.Drawing.Size(98, 15);
            this.m_errorCodeLabel.TabIndex = 13;
            this.m_errorCodeLabel.Text = "Error code: 1601";
            //
            // m_exitButton
            //
            this.m_exitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_exitButton.AutoSize = true;
            this.m_exitButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_exitButton.BackColor = System.Drawing.Color.LightSkyBlue;
            this.m_exitButton.BorderColor = System.Drawing.Color.SteelBlue;
            this.m_exitButton.BtnState = BtnState.Normal;
            this.m_exitButton.ButtonValue = 0;
            this.m_exitButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_exitButton.DrawTextTitle = true;
            this.m_exitButton.FocusRectangleEnabled = true;
            this.m_exitButton.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.m_exitButton.Visible = false;
            this.m_exitButton.Click += new System.EventHandler(this.exitRollbackButton_Click);
            //
            // m_showLogFilesButton
            //
            this.m_showLogFilesButton.Anchor = ((AnchorStyles)(AnchorStyles.Left));
            this.m_showLogFilesButton.AutoSize = true;
            this.m_showLogFilesButton.BackColor = System.Drawing.Color.LightSkyBlue;
            this.m_showLogFilesButton.BorderColor = System.Drawing.Color.SteelBlue;
            this.m_showLogFilesButton.BtnState = BtnState.Normal;
            this.m_showLogFilesButton.ButtonValue = 0;
            this.m_showLogFilesButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_showLogFilesButton.DrawTextTitle = true;
            this.m_showLogFilesButton.FocusRectangleEnabled = true;
            this.m_showLogFilesButton.Font = FontManager.Instance.GetUIFont("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.m_showLogFilesButton.Location = new System.Drawing.Point(
                138, 283);
            this.m_showLogFilesButton.Name = "m_showLogFilesButton";
            this.m_showLogFilesButton.OffsetPressedContent = false;
            this.m_showLogFilesButton.Size = new System.Drawing.Size(
                174, 26);
            this.m_showLogFilesButton.StretchImage = false;
            this.m_showLogFilesButton.TabIndex = 3;
            this.m_showLogFilesButton.Tag = "Show Log Files";
            this.m_showLogFilesButton.Text = "&Show Log Files Folder";
            this.m_showLogFilesButton.TextDropShadow = false;
            this.m_showLogFilesButton.UseVisualStyleBackColor = false;
            this.m_showLogFilesButton.Visible = false;
            this.m_showLogFilesButton.Click += new System.EventHandler(showLogFolderInExplorer);
            //
            // InstallErrorRollbackScreen
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "InstallErrorRollbackScreen";
            this.Load += new System.EventHandler(this.errorRollbackScreenLoaded);
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.m_screenContentPanel.ResumeLayout(false);
            this.m_screenContentPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_warningIconPictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        public String SolutionsUrl { get; set; }
        HBProgressBar m_errorRollbackProgressBar;
        LinkLabel m_rollbackErrorDescriptionLabel;
        Label m_errorMessageLabel;
        PictureBox m_warningIconPictureBox;
        Label m_errorCodeLabel;
        protected BitmapButton m_exitButton;
        protected BitmapButton m_showLogFilesButton;
    }
}
