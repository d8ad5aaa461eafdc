namespace Intuit.Tax.Installers.Setup
{
    partial class NoProductInstallDetectedScreen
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
            this.m_noProductDescriptionText = new System.Windows.Forms.Label();
            this.m_noProductDetectedHeaderLabel = new System.Windows.Forms.Label();
            this.m_buttonAreaBackground.SuspendLayout();
            this.m_screenContentPanel.SuspendLayout(); 

            this.SuspendLayout();

            // Screen Content Panel
            this.m_screenContentPanel.Controls.Add(this.m_noProductDescriptionText);

            // m_noProductDescriptionText
            this.m_noProductDescriptionText.AutoSize = true;
            this.m_noProductDescriptionText.BackColor = System.Drawing.Color.White;
            this.m_noProductDescriptionText.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_noProductDescriptionText.Location = new System.Drawing.Point(92, 82);
            this.m_noProductDescriptionText.MaximumSize = new System.Drawing.Size(569, 0);
            this.m_noProductDescriptionText.Name = "m_noProductDescriptionText";
            this.m_noProductDescriptionText.Size = new System.Drawing.Size(529, 16);
            this.m_noProductDescriptionText.TabIndex = 50;
            this.m_noProductDescriptionText.Text = "Before proceeding, you need to have TurboTax 2018 application installed on your m" +
    "achine.";

            // m_noProductDetectedHeaderLabel
            this.m_noProductDetectedHeaderLabel.AutoSize = true;
            this.m_noProductDetectedHeaderLabel.BackColor = System.Drawing.Color.White;
            this.m_noProductDetectedHeaderLabel.Font = FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_noProductDetectedHeaderLabel.ForeColor = System.Drawing.Color.FromArgb(0, 57, 166);
            this.m_noProductDetectedHeaderLabel.Location = new System.Drawing.Point(82, 38);
            this.m_noProductDetectedHeaderLabel.MaximumSize = new System.Drawing.Size(500, 0);
            this.m_noProductDetectedHeaderLabel.Name = "m_noProductDetectedHeaderLabel";
            this.m_noProductDetectedHeaderLabel.Size = new System.Drawing.Size(306, 25);
            this.m_noProductDetectedHeaderLabel.TabIndex = 49;
            this.m_noProductDetectedHeaderLabel.Text = "TurboTax 2018 is not installed.";

            this.Controls.Add(this.m_noProductDetectedHeaderLabel);
            
            this.Name = "NoProductInstallDetectedScreen";
            this.Controls.SetChildIndex(this.m_screenContentPanel, 0);
            this.Controls.SetChildIndex(this.m_buttonAreaBackground, 0);
            this.Controls.SetChildIndex(this.m_noProductDetectedHeaderLabel, 0);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.m_screenContentPanel.ResumeLayout(false);
            this.m_screenContentPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label m_noProductDescriptionText;
        private System.Windows.Forms.Label m_noProductDetectedHeaderLabel;
    }
}
