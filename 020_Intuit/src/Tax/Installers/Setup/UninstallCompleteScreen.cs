/*
 * Final screen after removal. It hides Back, Next and Cancel, so the single exit button, made the
 * default control, is the only way out. SetRebootText swaps the description and button caption to
 * restart wording. The click handler separately reads ApplicationUtils.RebootRequired to decide
 * whether to restart Windows before closing the installer UI.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// UI screen that displays after Uninstallation completes.
    /// </summary>
    public class UninstallCompleteScreen : InstallerScreen
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The header and the not-removed notice keep their designer text. Only the description
        /// label and the exit button change at run time, in SetRebootText.
        /// </summary>
        private System.Windows.Forms.Label m_uninstallCompleteHeaderLabel;
        private System.Windows.Forms.Label m_uninstallDescriptionText;
        private BitmapButton m_exitButton;
        private System.Windows.Forms.PictureBox m_importantFlagIconView;
        private Label m_taxfileNotRemovedlabel;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">UI window instance to which screen instance belongs</param>
        /// <param name="name">the name of this screen</param>
        /// <param name="prev">the name of the previous screen</param>
        /// <param name="next">the name of the next screen</param>
        public UninstallCompleteScreen(IInstallerScreenOwner owner, string name, string prev, string next)
            : base(owner, name, prev, next)
        {
            InitializeComponent();
            showControlWithTag(m_buttonAreaBackground, "Back", false);    // Hide 'Back' button.
            showControlWithTag(m_buttonAreaBackground, "Next", false);    // Hide 'Next' button.
            showControlWithTag(m_buttonAreaBackground, "Cancel", false);    // Hide 'Cancel' button.

            // Assigned after InitializeComponent has created the exit button, replacing the base
            // screen's default control.
            m_defaultControl = m_exitButton;    // Set Exit button as default (dflt) button.
        }

        /// <summary>
        /// Display restart text.
        /// </summary>
        public void SetRebootText()
        {
            // Only the visible text, caption and tag change here. Whether a restart actually
            // happens is decided by ApplicationUtils.RebootRequired when the button is clicked.
            m_uninstallDescriptionText.Text = "We need to restart your computer to ensure the uninstallation of TurboTax is complete.  Be sure to save anything you've been working on before restarting.";
            m_exitButton.Tag = "Restart Now";
            m_exitButton.Text = "&Restart Now";
        }

        private void m_exitButton_Click(object sender, EventArgs e)
        {
            if (ApplicationUtils.RebootRequired == true)
            {
                // Runs the Windows shutdown command with /r to restart and /t 0 for no delay.
                // Process.Start returns once the process is launched, so the UI exit below still
                // runs.
                Process.Start("ShutDown", "/r /t 0");
            }
            Owner.exitUI(true); // Close application
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_uninstallCompleteHeaderLabel = new System.Windows.Forms.Label();
            this.m_uninstallDescriptionText = new System.Windows.Forms.Label();
            this.m_exitButton = new Intuit.Tax.Installers.Setup.BitmapButton();
            this.m_importantFlagIconView = new System.Windows.Forms.PictureBox();
            this.m_taxfileNotRemovedlabel = new System.Windows.Forms.Label();
            this.m_buttonAreaBackground.SuspendLayout();
            this.m_screenContentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_importantFlagIconView)).BeginInit();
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
            // m_screenContentPanel setup
            // 
            this.m_screenContentPanel.Controls.Add(this.m_taxfileNotRemovedlabel);
            this.m_screenContentPanel.Controls.Add(this.m_importantFlagIconView);
            this.m_screenContentPanel.Controls.Add(this.m_uninstallDescriptionText);
            // 
            // m_uninstallCompleteHeaderLabel
            // 
            this.m_uninstallCompleteHeaderLabel.AutoSize = true;
            this.m_uninstallCompleteHeaderLabel.BackColor = System.Drawing.Color.White;
            this.m_uninstallCompleteHeaderLabel.Font = FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_uninstallCompleteHeaderLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(57)))), ((int)(((byte)(166)))));
            this.m_uninstallCompleteHeaderLabel.Location = new System.Drawing.Point(82, 38);
            this.m_uninstallCompleteHeaderLabel.Name = "m_uninstallCompleteHeaderLabel";
            this.m_uninstallCompleteHeaderLabel.Size = new System.Drawing.Size(191, 25);
            this.m_uninstallCompleteHeaderLabel.TabIndex = 45;
            this.m_uninstallCompleteHeaderLabel.Text = "Uninstall Complete";
            // 
            // m_uninstallDescriptionText
            // 
            this.m_uninstallDescriptionText.AutoSize = true;
            this.m_uninstallDescriptionText.BackColor = System.Drawing.Color.White;
            this.m_uninstallDescriptionText.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_uninstallDescriptionText.Location = new System.Drawing.Point(92, 82);
            this.m_uninstallDescriptionText.MaximumSize = new System.Drawing.Size(550, 0);
            this.m_uninstallDescriptionText.MinimumSize = new System.Drawing.Size(404, 16);
            this.m_uninstallDescriptionText.Name = "m_uninstallDescriptionText";
            this.m_uninstallDescriptionText.Size = new System.Drawing.Size(404, 16);
            this.m_uninstallDescriptionText.TabIndex = 46;
            this.m_uninstallDescriptionText.Text = "Your TurboTax 2018 program has been removed from your computer.";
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
            this.m_exitButton.MinimumSize = new System.Drawing.Size(74, 26);
            this.m_exitButton.Name = "m_exitButton";
            this.m_exitButton.OffsetPressedContent = false;
            this.m_exitButton.Size = new System.Drawing.Size(74, 26);
            this.m_exitButton.StretchImage = false;
            this.m_exitButton.TabIndex = 0;
            this.m_exitButton.Tag = "Done";
            this.m_exitButton.Text = "&Done";
            this.m_exitButton.TextDropShadow = false;
            this.m_exitButton.UseVisualStyleBackColor = false;
            this.m_exitButton.Click += new System.EventHandler(this.m_exitButton_Click);
            // 
            // m_importantFlagIconView
            // 
            this.m_importantFlagIconView.BackColor = System.Drawing.Color.Transparent;
            this.m_importantFlagIconView.BackgroundImage = global::Intuit.Tax.Installers.Setup.Properties.Resources.RedFlag;
            this.m_importantFlagIconView.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_importantFlagIconView.Location = new System.Drawing.Point(95, 120);
            this.m_importantFlagIconView.Name = "m_importantFlagIconView";
            this.m_importantFlagIconView.Size = new System.Drawing.Size(35, 41);
            this.m_importantFlagIconView.TabIndex = 47;
            this.m_importantFlagIconView.TabStop = false;
            // 
            // m_taxfileNotRemovedlabel
            // 
            this.m_taxfileNotRemovedlabel.AutoSize = true;
            this.m_taxfileNotRemovedlabel.BackColor = System.Drawing.Color.White;
            this.m_taxfileNotRemovedlabel.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_taxfileNotRemovedlabel.Location = new System.Drawing.Point(137, 133);
            this.m_taxfileNotRemovedlabel.MaximumSize = new System.Drawing.Size(600, 0);
            this.m_taxfileNotRemovedlabel.Name = "m_taxfileNotRemovedlabel";
            this.m_taxfileNotRemovedlabel.Size = new System.Drawing.Size(269, 16);
            this.m_taxfileNotRemovedlabel.TabIndex = 48;
            this.m_taxfileNotRemovedlabel.Text = "Your tax file is safe and hasn\'t been removed.";
            // 
            // UninstallCompleteScreen
            // 
            this.Controls.Add(this.m_uninstallCompleteHeaderLabel);
            this.Name = "UninstallCompleteScreen";
            this.Controls.SetChildIndex(this.m_buttonAreaBackground, 0);
            this.Controls.SetChildIndex(this.m_screenContentPanel, 0);
            this.Controls.SetChildIndex(this.m_uninstallCompleteHeaderLabel, 0);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.m_screenContentPanel.ResumeLayout(false);
            this.m_screenContentPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_importantFlagIconView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
