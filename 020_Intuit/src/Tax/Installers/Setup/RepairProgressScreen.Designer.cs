namespace Intuit.Tax.Installers.Setup
{
    partial class RepairProgressScreen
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
            this.m_installRepairProgressBar = new Intuit.Tax.Installers.Setup.HBProgressBar();
            this.m_repairStatusLabel = new System.Windows.Forms.Label();
            this.m_buttonAreaBackground.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_installRepairProgressBar
            // 
            this.m_installRepairProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_installRepairProgressBar.BackColor = System.Drawing.Color.White;
            this.m_installRepairProgressBar.BackgroundColor = System.Drawing.Color.Gainsboro;
            this.m_installRepairProgressBar.Location = new System.Drawing.Point(138, 78);
            this.m_installRepairProgressBar.MaxValue = 400;
            this.m_installRepairProgressBar.Name = "m_installRepairProgressBar";
            this.m_installRepairProgressBar.ShowProgressText = false;
            this.m_installRepairProgressBar.Size = new System.Drawing.Size(400, 20);
            this.m_installRepairProgressBar.StartColor = System.Drawing.Color.FromArgb(0, 211, 40);
            this.m_installRepairProgressBar.TabIndex = 36;
            this.m_installRepairProgressBar.Tag = "Repair Progress Bar";
            // 
            // m_repairStatusLabel
            // 
            this.m_repairStatusLabel.AutoSize = true;
            this.m_repairStatusLabel.BackColor = System.Drawing.Color.White;
            this.m_repairStatusLabel.Font = FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_repairStatusLabel.ForeColor = System.Drawing.Color.FromArgb(0, 57, 166);
            this.m_repairStatusLabel.Location = new System.Drawing.Point(82, 38);
            this.m_repairStatusLabel.Name = "m_repairStatusLabel";
            this.m_repairStatusLabel.Size = new System.Drawing.Size(122, 25);
            this.m_repairStatusLabel.TabIndex = 35;
            this.m_repairStatusLabel.Text = "Repairing...";
            // 
            // RepairProgressScreen
            // 
            this.Controls.Add(this.m_installRepairProgressBar);
            this.Controls.Add(this.m_repairStatusLabel);
            this.Name = "RepairProgressScreen";
            this.Load += new System.EventHandler(this.repairScreenLoaded);
            this.Controls.SetChildIndex(this.m_screenContentPanel, 0);
            this.Controls.SetChildIndex(this.m_buttonAreaBackground, 0);
            this.Controls.SetChildIndex(this.m_repairStatusLabel, 0);
            this.Controls.SetChildIndex(this.m_installRepairProgressBar, 0);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private Setup.HBProgressBar m_installRepairProgressBar;
        private System.Windows.Forms.Label m_repairStatusLabel;
    }
}
