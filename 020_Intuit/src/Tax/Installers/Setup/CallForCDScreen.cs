/*
 * Shows a fixed installer screen telling the user how to request a free update CD, building its
 * labels and icon into m_screenContentPanel when constructed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Intuit.Tax.Installers.Setup.Properties;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Screen to ask the user to call for a CD
    /// </summary>
    public class CallForCDScreen : InstallerScreen
    {
        #region Public interface

        public CallForCDScreen(IInstallerScreenOwner owner, string name, string prev, string next) :
            base(owner, name, prev, next)
        {
            // The control fields stay null until InitializeComponent runs.
            InitializeComponent();
        }

        #endregion

        #region Private Methods

        private void m_screenContentPanel_Paint(object sender, PaintEventArgs e)
        {

        }
        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Layout is suspended on the screen and both panels while the controls are configured,
        /// then resumed once, so they are laid out a single time.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_freeCDMessageLabel = new TransparentLabel();
            this.m_freeCDDetails = new System.Windows.Forms.Label();
            this.m_freeCDPhone = new System.Windows.Forms.Label();
            this.m_warningIconPictureBox = new System.Windows.Forms.PictureBox();
            this.m_freeCDInstructions = new System.Windows.Forms.Label();
            this.m_buttonAreaBackground.SuspendLayout();
            this.m_screenContentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_warningIconPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_screenContentPanel
            // 
            this.m_screenContentPanel.Controls.Add(this.m_freeCDInstructions);
            this.m_screenContentPanel.Controls.Add(this.m_warningIconPictureBox);
            this.m_screenContentPanel.Controls.Add(this.m_freeCDPhone);
            this.m_screenContentPanel.Controls.Add(this.m_freeCDDetails);
            this.m_screenContentPanel.Controls.Add(this.m_freeCDMessageLabel);
            this.m_screenContentPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.m_screenContentPanel_Paint);
            // 
            // m_freeCDMessageLabel
            // 
            this.m_freeCDMessageLabel.AutoSize = true;
            this.m_freeCDMessageLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_freeCDMessageLabel.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_freeCDMessageLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(57)))), ((int)(((byte)(166)))));
            this.m_freeCDMessageLabel.Location = new System.Drawing.Point(82, 38);
            this.m_freeCDMessageLabel.Name = "m_freeCDMessageLabel";
            this.m_freeCDMessageLabel.Size = new System.Drawing.Size(170, 25);
            this.m_freeCDMessageLabel.TabIndex = 10;
            this.m_freeCDMessageLabel.Text = "Free Update CD";
            this.m_freeCDMessageLabel.TransparentBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(253)))));
            // 
            // m_freeCDDetails
            // 
            this.m_freeCDDetails.AutoSize = true;
            this.m_freeCDDetails.BackColor = System.Drawing.Color.Transparent;
            this.m_freeCDDetails.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_freeCDDetails.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_freeCDDetails.Location = new System.Drawing.Point(142, 74);
            this.m_freeCDDetails.MaximumSize = new System.Drawing.Size(480, 0);
            this.m_freeCDDetails.MinimumSize = new System.Drawing.Size(480, 0);
            this.m_freeCDDetails.Name = "m_freeCDDetails";
            this.m_freeCDDetails.Size = new System.Drawing.Size(480, 35);
            this.m_freeCDDetails.TabIndex = 11;
            this.m_freeCDDetails.TabStop = true;
            this.m_freeCDDetails.Text = "Federal updates on CD are available free of charge in January and late March. To" +
    " request an update CD, call us toll free:";
            this.m_freeCDDetails.UseCompatibleTextRendering = true;
            // 
            // m_freeCDPhone
            // 
            this.m_freeCDPhone.AutoSize = true;
            this.m_freeCDPhone.BackColor = System.Drawing.Color.Transparent;
            this.m_freeCDPhone.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_freeCDPhone.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_freeCDPhone.Location = new System.Drawing.Point(177, 138);
            this.m_freeCDPhone.Name = "m_freeCDPhone";
            this.m_freeCDPhone.Size = new System.Drawing.Size(88, 20);
            this.m_freeCDPhone.TabIndex = 12;
            this.m_freeCDPhone.Text = "800-555-0100";
            this.m_freeCDPhone.UseCompatibleTextRendering = true;
            // 
            // m_warningIconPictureBox
            // 
            this.m_warningIconPictureBox.BackColor = System.Drawing.Color.White;
            this.m_warningIconPictureBox.Image = global::Intuit.Tax.Installers.Setup.Properties.Resources.PhoneIcon;
            this.m_warningIconPictureBox.Location = new System.Drawing.Point(99, 72);
            this.m_warningIconPictureBox.Name = "m_warningIconPictureBox";
            this.m_warningIconPictureBox.Size = new System.Drawing.Size(36, 36);
            this.m_warningIconPictureBox.TabIndex = 13;
            this.m_warningIconPictureBox.TabStop = false;
            // 
            // m_freeCDInstructions
            // 
            this.m_freeCDInstructions.AutoSize = true;
            this.m_freeCDInstructions.BackColor = System.Drawing.Color.Transparent;
            this.m_freeCDInstructions.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_freeCDInstructions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_freeCDInstructions.Location = new System.Drawing.Point(99, 178);
            this.m_freeCDInstructions.MaximumSize = new System.Drawing.Size(498, 0);
            this.m_freeCDInstructions.MinimumSize = new System.Drawing.Size(498, 0);
            this.m_freeCDInstructions.Name = "m_freeCDInstructions";
            this.m_freeCDInstructions.Size = new System.Drawing.Size(498, 20);
            this.m_freeCDInstructions.TabIndex = 14;
            this.m_freeCDInstructions.TabStop = true;
            this.m_freeCDInstructions.Text = "You can start using TurboTax now. Just install the updates before filing your re" +
    "turn.";
            this.m_freeCDInstructions.UseCompatibleTextRendering = true;
            // 
            // CallForCDScreen
            // 
            this.Name = "CallForCDScreen";
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.m_screenContentPanel.ResumeLayout(false);
            this.m_screenContentPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_warningIconPictureBox)).EndInit();
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components;
        private TransparentLabel m_freeCDMessageLabel;
        private System.Windows.Forms.Label m_freeCDPhone;
        private System.Windows.Forms.Label m_freeCDDetails;
        private System.Windows.Forms.PictureBox m_warningIconPictureBox;
        private System.Windows.Forms.Label m_freeCDInstructions;
    }
}
