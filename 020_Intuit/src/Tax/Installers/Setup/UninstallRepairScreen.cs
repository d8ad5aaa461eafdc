/*
 * Lets the user choose between repairing and uninstalling the installed product, with Back and
 * Next hidden so the two option buttons drive navigation. Both click handlers act only when
 * ApplicationUtils.ProductClass is set, and both first check whether the associated program is
 * running, sending the user to TTAppDetectedScreen if so. Otherwise repair jumps straight to
 * RepairProgressScreen, while uninstall follows the base Next handling. When the screen is placed
 * on the form, it also reveals two shared parent-window controls found by tag.
 */
using System;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// UI screen that displays after a "product class" has been detected.
    /// </summary>
    public class UninstallRepairScreen : InstallerScreen
    {
        private Label m_notifyMeDescriptionLabel;
        private Label m_autoUpdateDescriptionLabel;
        /// <summary>
        /// Serves as a title: its LinkArea has zero length, so no part of it is clickable.
        /// </summary>
        private LinkLabel m_aboutProgramsLink;
        /// <summary>
        /// Protected, unlike the other fields, so derived screens can reach the two option buttons.
        /// </summary>
        protected BitmapButton m_repairButton;
        protected BitmapButton m_uninstallButton;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">UI window instance to which screen instance belongs</param>
        /// <param name="name">the name of this screen</param>
        /// <param name="prev">the name of the previous screen</param>
        /// <param name="next">the name of the next screen</param>
        public UninstallRepairScreen(IInstallerScreenOwner owner, string name, string prev, string next)
            : base(owner, name, prev, next)
        {
            InitializeComponent();

            showControlWithTag(m_buttonAreaBackground, "Back", false);    // Hide 'Back' button.
            showControlWithTag(m_buttonAreaBackground, "Next", false);    // Hide 'Next' button.
        }

        private void repairButton_Clicked(object sender, EventArgs e)
        {
            // With no product class, the click does nothing and the screen stays as it is.
            if (ApplicationUtils.ProductClass != null)
            {
                if (ApplicationUtils.IsAssociatedTurboTaxRunning())
                {
                    // Passes null, not this, as the first argument, unlike the repair branch
                    // below.
                    Owner.displayInstallerScreen(null, "TTAppDetectedScreen", false);
                }
                else
                {
                    Owner.displayInstallerScreen(this, "RepairProgressScreen", false);
                }
            }
        }

        private void uninstallButton_Clicked(object sender, EventArgs e)
        {
            if (ApplicationUtils.ProductClass != null)
            {
                if (ApplicationUtils.IsAssociatedTurboTaxRunning())
                {
                    Owner.displayInstallerScreen(null, "TTAppDetectedScreen", false);
                }
                else
                {
                    // Uninstall names no target screen here and moves on through the base Next
                    // handling.
                    base.nextButton_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Override to get access to screen's parent window object.
        /// Set and display UI elements for this installer step.
        /// </summary>
        /// <param name="owner">ladled (parent) form/window this screen belongs to</param>
        public override void screenAddedToForm(Form owner)
        {
            // Base handling runs first. Each tagged control is then looked up in the parent window
            // and skipped if absent, so a window lacking either one causes no error.
            base.screenAddedToForm(owner);
            Control currControl = Owner.ParentWindow.getControlWithTag("Tick Count Text Label");
            if (currControl != null)
            {
                currControl.Text = "Repair/Uninstall TurboTax 2018";
                currControl.Visible = true;
            }

            currControl = Owner.ParentWindow.getControlWithTag("TurboTax Logo Icon");
            if (currControl != null)
            {
                currControl.Visible = true;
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_notifyMeDescriptionLabel = new System.Windows.Forms.Label();
            this.m_autoUpdateDescriptionLabel = new System.Windows.Forms.Label();
            this.m_aboutProgramsLink = new System.Windows.Forms.LinkLabel();
            this.m_repairButton = new Intuit.Tax.Installers.Setup.BitmapButton();
            this.m_uninstallButton = new Intuit.Tax.Installers.Setup.BitmapButton();
            this.m_buttonAreaBackground.SuspendLayout();
            this.m_screenContentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_screenContentPanel setup
            // 
            this.m_screenContentPanel.Controls.Add(this.m_uninstallButton);
            this.m_screenContentPanel.Controls.Add(this.m_repairButton);
            this.m_screenContentPanel.Controls.Add(this.m_aboutProgramsLink);
            this.m_screenContentPanel.Controls.Add(this.m_notifyMeDescriptionLabel);
            this.m_screenContentPanel.Controls.Add(this.m_autoUpdateDescriptionLabel);
            // 
            // m_notifyMeDescriptionLabel
            // 
            this.m_notifyMeDescriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_notifyMeDescriptionLabel.AutoSize = true;
            this.m_notifyMeDescriptionLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            this.m_notifyMeDescriptionLabel.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.m_notifyMeDescriptionLabel.Font = FontManager.Instance.GetUIFont("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_notifyMeDescriptionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(67)))), ((int)(((byte)(67)))));
            this.m_notifyMeDescriptionLabel.Location = new System.Drawing.Point(382, 199);
            this.m_notifyMeDescriptionLabel.Name = "m_notifyMeDescriptionLabel";
            this.m_notifyMeDescriptionLabel.Size = new System.Drawing.Size(189, 30);
            this.m_notifyMeDescriptionLabel.TabIndex = 5;
            this.m_notifyMeDescriptionLabel.Text = "Remove your TurboTax program. \r\nYour tax file will NOT be removed.";
            // 
            // m_autoUpdateDescriptionLabel
            // 
            this.m_autoUpdateDescriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_autoUpdateDescriptionLabel.AutoSize = true;
            this.m_autoUpdateDescriptionLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            this.m_autoUpdateDescriptionLabel.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.m_autoUpdateDescriptionLabel.Font = FontManager.Instance.GetUIFont("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_autoUpdateDescriptionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(67)))), ((int)(((byte)(67)))));
            this.m_autoUpdateDescriptionLabel.Location = new System.Drawing.Point(382, 117);
            this.m_autoUpdateDescriptionLabel.Name = "m_autoUpdateDescriptionLabel";
            this.m_autoUpdateDescriptionLabel.Size = new System.Drawing.Size(198, 30);
            this.m_autoUpdateDescriptionLabel.TabIndex = 4;
            this.m_autoUpdateDescriptionLabel.Text = "Fix installation errors (corrupt files, \r\nshortcuts, registry entries)";
            // 
            // m_aboutProgramsLink
            // 
            this.m_aboutProgramsLink.ActiveLinkColor = System.Drawing.Color.Blue;
            this.m_aboutProgramsLink.AutoSize = true;
            this.m_aboutProgramsLink.BackColor = System.Drawing.Color.Transparent;
            this.m_aboutProgramsLink.Font = FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_aboutProgramsLink.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(57)))), ((int)(((byte)(166)))));
            this.m_aboutProgramsLink.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.m_aboutProgramsLink.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.m_aboutProgramsLink.LinkColor = System.Drawing.Color.RoyalBlue;
            this.m_aboutProgramsLink.Location = new System.Drawing.Point(82, 38);
            this.m_aboutProgramsLink.Name = "m_aboutProgramsLink";
            this.m_aboutProgramsLink.Size = new System.Drawing.Size(171, 25);
            this.m_aboutProgramsLink.TabIndex = 45;
            this.m_aboutProgramsLink.Text = "Select an Option";
            this.m_aboutProgramsLink.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_aboutProgramsLink.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            // 
            // m_repairButton
            // 
            this.m_repairButton.AutoSize = true;
            this.m_repairButton.BackColor = System.Drawing.Color.LightGray;
            this.m_repairButton.BorderColor = System.Drawing.Color.DarkGray;
            this.m_repairButton.BtnState = Intuit.Tax.Installers.Setup.BtnState.Normal;
            this.m_repairButton.ButtonValue = 0;
            this.m_repairButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_repairButton.DrawTextTitle = true;
            this.m_repairButton.FocusRectangleEnabled = true;
            this.m_repairButton.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_repairButton.ForeColor = System.Drawing.Color.Black;
            this.m_repairButton.Image = null;
            this.m_repairButton.ImageBorderColor = System.Drawing.Color.DarkGray;
            this.m_repairButton.ImageBorderEnabled = false;
            this.m_repairButton.ImageDropShadow = false;
            this.m_repairButton.ImageFocused = null;
            this.m_repairButton.ImageInactive = null;
            this.m_repairButton.ImageMouseOver = null;
            this.m_repairButton.ImageNormal = null;
            this.m_repairButton.ImagePressed = null;
            this.m_repairButton.InnerBorderColor = System.Drawing.Color.DarkGray;
            this.m_repairButton.InnerBorderColor_Focus = System.Drawing.Color.DarkGray;
            this.m_repairButton.InnerBorderColor_MouseOver = System.Drawing.Color.DarkGray;
            this.m_repairButton.Location = new System.Drawing.Point(93, 112);
            this.m_repairButton.Name = "m_repairButton";
            this.m_repairButton.OffsetPressedContent = false;
            this.m_repairButton.Size = new System.Drawing.Size(258, 39);
            this.m_repairButton.StretchImage = false;
            this.m_repairButton.TabIndex = 3;
            this.m_repairButton.Tag = "Repair";
            this.m_repairButton.Text = "&Repair TurboTax";
            this.m_repairButton.TextDropShadow = false;
            this.m_repairButton.UseVisualStyleBackColor = false;
            this.m_repairButton.Click += new System.EventHandler(this.repairButton_Clicked);
            // 
            // m_uninstallButton
            // 
            this.m_uninstallButton.AutoSize = true;
            this.m_uninstallButton.BackColor = System.Drawing.Color.LightGray;
            this.m_uninstallButton.BorderColor = System.Drawing.Color.DarkGray;
            this.m_uninstallButton.BtnState = Intuit.Tax.Installers.Setup.BtnState.Normal;
            this.m_uninstallButton.ButtonValue = 0;
            this.m_uninstallButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_uninstallButton.DrawTextTitle = true;
            this.m_uninstallButton.FocusRectangleEnabled = true;
            this.m_uninstallButton.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_uninstallButton.ForeColor = System.Drawing.Color.Black;
            this.m_uninstallButton.Image = null;
            this.m_uninstallButton.ImageBorderColor = System.Drawing.Color.DarkGray;
            this.m_uninstallButton.ImageBorderEnabled = false;
            this.m_uninstallButton.ImageDropShadow = false;
            this.m_uninstallButton.ImageFocused = null;
            this.m_uninstallButton.ImageInactive = null;
            this.m_uninstallButton.ImageMouseOver = null;
            this.m_uninstallButton.ImageNormal = null;
            this.m_uninstallButton.ImagePressed = null;
            this.m_uninstallButton.InnerBorderColor = System.Drawing.Color.DarkGray;
            this.m_uninstallButton.InnerBorderColor_Focus = System.Drawing.Color.DarkGray;
            this.m_uninstallButton.InnerBorderColor_MouseOver = System.Drawing.Color.DarkGray;
            this.m_uninstallButton.Location = new System.Drawing.Point(93, 196);
            this.m_uninstallButton.Name = "m_uninstallButton";
            this.m_uninstallButton.OffsetPressedContent = false;
            this.m_uninstallButton.Size = new System.Drawing.Size(258, 39);
            this.m_uninstallButton.StretchImage = false;
            this.m_uninstallButton.TabIndex = 4;
            this.m_uninstallButton.Tag = "Uninstall";
            this.m_uninstallButton.Text = "&Uninstall TurboTax";
            this.m_uninstallButton.TextDropShadow = false;
            this.m_uninstallButton.UseVisualStyleBackColor = false;
            this.m_uninstallButton.Click += new System.EventHandler(this.uninstallButton_Clicked);
            // 
            // UninstallRepairScreen
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "UninstallRepairScreen";
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.m_screenContentPanel.ResumeLayout(false);
            this.m_screenContentPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
