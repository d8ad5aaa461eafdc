namespace Intuit.Tax.Installers.Setup
{
    partial class SuperPatchProgressScreen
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
            this.m_superPatchInstallProgressBar = new HBProgressBar();
            this.m_superPatchInstallStatusLabel = new System.Windows.Forms.Label();
            this.m_buttonAreaBackground.SuspendLayout();
            this.m_screenContentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_screenContentPanel
            // 
            this.m_screenContentPanel.Controls.Add(this.m_superPatchInstallStatusLabel);
            // 
            // m_superPatchInstallProgressBar
            // 
            this.m_superPatchInstallProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_superPatchInstallProgressBar.BackColor = System.Drawing.Color.Transparent;
            this.m_superPatchInstallProgressBar.BackgroundColor = System.Drawing.Color.Gainsboro;
            this.m_superPatchInstallProgressBar.Location = new System.Drawing.Point(138, 78);
            this.m_superPatchInstallProgressBar.Name = "m_superPatchInstallProgressBar";
            this.m_superPatchInstallProgressBar.ShowProgressText = false;
            this.m_superPatchInstallProgressBar.Size = new System.Drawing.Size(400, 20);
            this.m_superPatchInstallProgressBar.StartColor = System.Drawing.Color.FromArgb(0, 211, 40);
            this.m_superPatchInstallProgressBar.TabIndex = 37;
            this.m_superPatchInstallProgressBar.Tag = "Progress Bar";
            // 
            // m_superPatchInstallStatusLabel
            // 
            this.m_superPatchInstallStatusLabel.AutoSize = true;
            this.m_superPatchInstallStatusLabel.BackColor = System.Drawing.Color.White;
            this.m_superPatchInstallStatusLabel.Font = FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_superPatchInstallStatusLabel.ForeColor = System.Drawing.Color.FromArgb(0, 57, 166);
            this.m_superPatchInstallStatusLabel.Location = new System.Drawing.Point(82, 38);
            this.m_superPatchInstallStatusLabel.MaximumSize = new System.Drawing.Size(269, 0);
            this.m_superPatchInstallStatusLabel.Name = "m_superPatchInstallStatusLabel";
            this.m_superPatchInstallStatusLabel.Size = new System.Drawing.Size(269, 25);
            this.m_superPatchInstallStatusLabel.TabIndex = 38;
            this.m_superPatchInstallStatusLabel.Text = "Updating TurboTax 2018...";
            // 
            // SuperPatchProgressScreen
            // 
            this.Controls.Add(this.m_superPatchInstallProgressBar);
            this.Name = "SuperPatchProgressScreen";
            this.Load += new System.EventHandler(this.superPatchScreenLoaded);
            this.Controls.SetChildIndex(this.m_screenContentPanel, 0);
            this.Controls.SetChildIndex(this.m_buttonAreaBackground, 0);
            this.Controls.SetChildIndex(this.m_superPatchInstallProgressBar, 0);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.m_screenContentPanel.ResumeLayout(false);
            this.m_screenContentPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private HBProgressBar m_superPatchInstallProgressBar;
        private System.Windows.Forms.Label m_superPatchInstallStatusLabel;
    }
}
