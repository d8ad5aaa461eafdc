namespace Intuit.Tax.Installers.Setup
{
    partial class StateInstallProgressScreen
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_stateInstallProgressBar = new HBProgressBar();
            this.m_stateInstallStatusLabel = new System.Windows.Forms.Label();
            this.m_buttonAreaBackground.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_stateInstallProgressBar
            // 
            this.m_stateInstallProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_stateInstallProgressBar.BackColor = System.Drawing.Color.Transparent;
            this.m_stateInstallProgressBar.BackgroundColor = System.Drawing.Color.Gainsboro;
            this.m_stateInstallProgressBar.Location = new System.Drawing.Point(138, 78);
            this.m_stateInstallProgressBar.Name = "m_stateInstallProgressBar";
            this.m_stateInstallProgressBar.ShowProgressText = false;
            this.m_stateInstallProgressBar.Size = new System.Drawing.Size(400, 20);
            this.m_stateInstallProgressBar.StartColor = System.Drawing.Color.FromArgb(0, 211, 40);
            this.m_stateInstallProgressBar.TabIndex = 36;
            this.m_stateInstallProgressBar.Tag = "Progress Bar";
            // 
            // m_stateInstallStatusLabel
            // 
            this.m_stateInstallStatusLabel.AutoSize = true;
            this.m_stateInstallStatusLabel.BackColor = System.Drawing.Color.White;
            this.m_stateInstallStatusLabel.Font = FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_stateInstallStatusLabel.ForeColor = System.Drawing.Color.FromArgb(0, 57, 166);
            this.m_stateInstallStatusLabel.Location = new System.Drawing.Point(82, 38);
            this.m_stateInstallStatusLabel.MaximumSize = new System.Drawing.Size(500, 0);
            this.m_stateInstallStatusLabel.Name = "m_stateInstallStatusLabel";
            this.m_stateInstallStatusLabel.Size = new System.Drawing.Size(237, 25);
            this.m_stateInstallStatusLabel.TabIndex = 35;
            this.m_stateInstallStatusLabel.Text = "Installing State Forms...";
            // 
            // StateInstallProgressScreen
            // 
            this.Controls.Add(this.m_stateInstallProgressBar);
            this.Controls.Add(this.m_stateInstallStatusLabel);
            this.Name = "StateInstallProgressScreen";
            this.Tag = "StateInstallProgressScreen";
            this.Load += new System.EventHandler(this.stateInstallScreenLoaded);
            this.Controls.SetChildIndex(this.m_buttonAreaBackground, 0);
            this.Controls.SetChildIndex(this.m_screenContentPanel, 0);
            this.Controls.SetChildIndex(this.m_stateInstallStatusLabel, 0);
            this.Controls.SetChildIndex(this.m_stateInstallProgressBar, 0);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private HBProgressBar m_stateInstallProgressBar;
        private System.Windows.Forms.Label m_stateInstallStatusLabel;
    }
}
