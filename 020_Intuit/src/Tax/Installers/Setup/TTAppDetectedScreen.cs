/*
 * Blocks progress while the related tax program is still running and tells the user to close it
 * first. The constructor reads the owner's ADDFEATURE install variable to choose the starting
 * description. Each Next click checks again: if no program is running, control passes to the base
 * back-button handler. Otherwise both labels are rewritten for whichever program is still open,
 * and the screen stays up. UninstallRepairScreen opens this screen when its own check finds the
 * program running.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// UI screen that displays after Welcome screen if user is installing with an active TurboTax product.
    /// </summary>
    public class TTAppDetectedScreen : InstallerScreen
    {
        /// <summary>
        /// Read only in the constructor. Stays null when the owner has no ADDFEATURE entry or the
        /// entry is not a RuntimeVariable.
        /// </summary>
        private RuntimeVariable addFeatureVal;

        private System.ComponentModel.IContainer components = null;
        private Label m_appInUselDescriptionText;
        private System.Windows.Forms.Label m_welcomeTextTitleLabel;

        public TTAppDetectedScreen(IInstallerScreenOwner owner, string name, string prev, string next)
            : base(owner, name, prev, next)
        {
            InitializeComponent();
            addFeatureVal = ((IInstallerDataDictionary)Owner).getInstallVariableForKey<RuntimeVariable>("ADDFEATURE") as RuntimeVariable;

            // Only a value whose text is exactly "1" switches to the add-feature wording. Any
            // other value keeps the designer's repair/uninstall text.
            if (addFeatureVal != null && addFeatureVal.Value.ToString() == "1")
            {
                m_appInUselDescriptionText.Text = "To add your state(s) to TurboTax 2018, exit your TurboTax program, then select Next to continue.";
            }
            showControlWithTag(m_buttonAreaBackground, "Back", false);    // Hide 'Back' button.
        }

        public void SetInUseDescriptionText(string text)
        {
            m_appInUselDescriptionText.Text = text;
        }

        public void SetWelcomeText(string text)
        {
            m_welcomeTextTitleLabel.Text = text;
        }

        /// <summary>
        /// Override to perform check and display uninstall/repair screen, not this screen again.
        /// </summary>
        protected override void nextButton_Click(object sender, EventArgs e)
        {
            // The branches are tried in order, so the first tag found in TtAppRunning picks the
            // wording. If a program is running but no tag matches, the labels keep their current
            // text and nothing else happens.
            if (ApplicationUtils.IsATurboTaxRunning() == false)
            {
                base.backButton_Click(sender, e);
            }
            else if (ApplicationUtils.TtAppRunning.Contains("PER"))
            {
                SetInUseDescriptionText("To update TurboTax 2018, exit your TurboTax program, then select Next to continue.");
                SetWelcomeText("TurboTax 2018 is Running");
            }
            else if (ApplicationUtils.TtAppRunning.Contains("BIZ"))
            {
                SetInUseDescriptionText("To update TurboTax Business 2018, exit your TurboTax program, then select Next to continue.");
                SetWelcomeText("TurboTax Business 2018 is Running");
            }
            else if (ApplicationUtils.TtAppRunning.Contains("BOTH"))
            {
                SetInUseDescriptionText("To update TurboTax 2018, exit both TurboTax and TurboTax Business, then select Next to continue.");
                SetWelcomeText("TurboTax and TurboTax Business 2018 are Running");
            }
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

        /// <summary>
        /// Layout is suspended while the labels are added and resumed at the end. The description's
        /// minimum and maximum widths are both 560, so AutoSize can only change its height and long
        /// text wraps instead of widening the label.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_appInUselDescriptionText = new System.Windows.Forms.Label();
            this.m_welcomeTextTitleLabel = new System.Windows.Forms.Label();
            this.m_buttonAreaBackground.SuspendLayout();
            this.m_screenContentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_screenContentPanel setup
            // 
            this.m_screenContentPanel.Controls.Add(this.m_welcomeTextTitleLabel);
            this.m_screenContentPanel.Controls.Add(this.m_appInUselDescriptionText);
            // 
            // m_appInUselDescriptionText
            // 
            this.m_appInUselDescriptionText.AutoSize = true;
            this.m_appInUselDescriptionText.BackColor = System.Drawing.Color.White;
            this.m_appInUselDescriptionText.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_appInUselDescriptionText.Location = new System.Drawing.Point(92, 85);
            this.m_appInUselDescriptionText.MaximumSize = new System.Drawing.Size(560, 0);
            this.m_appInUselDescriptionText.MinimumSize = new System.Drawing.Size(560, 0);
            this.m_appInUselDescriptionText.Name = "m_appInUselDescriptionText";
            this.m_appInUselDescriptionText.Size = new System.Drawing.Size(560, 32);
            this.m_appInUselDescriptionText.TabIndex = 35;
            this.m_appInUselDescriptionText.Text = "To repair/uninstall TurboTax 2018, exit your TurboTax program, then select Next " +
                "and choose your option.";
            // 
            // m_welcomeTextTitleLabel
            // 
            this.m_welcomeTextTitleLabel.AutoSize = true;
            this.m_welcomeTextTitleLabel.BackColor = System.Drawing.Color.White;
            this.m_welcomeTextTitleLabel.Font = FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_welcomeTextTitleLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(57)))), ((int)(((byte)(166)))));
            this.m_welcomeTextTitleLabel.Location = new System.Drawing.Point(82, 38);
            this.m_welcomeTextTitleLabel.Name = "m_welcomeTextTitleLabel";
            this.m_welcomeTextTitleLabel.Size = new System.Drawing.Size(264, 25);
            this.m_welcomeTextTitleLabel.TabIndex = 36;
            this.m_welcomeTextTitleLabel.Text = "TurboTax 2018 is Running";
            // 
            // TTAppDetectedScreen
            // 
            this.Name = "TTAppDetectedScreen";
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.m_screenContentPanel.ResumeLayout(false);
            this.m_screenContentPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
