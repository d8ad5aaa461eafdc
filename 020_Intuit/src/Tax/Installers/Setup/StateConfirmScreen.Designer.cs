namespace Intuit.Tax.Installers.Setup
{
    partial class StateConfirmScreen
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
            if(disposing && (components != null))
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
            this.m_stateConfirmHeaderLabel = new System.Windows.Forms.Label();
            this.m_buttonAreaBackground.SuspendLayout();
            this.SuspendLayout();

            // m_stateConfirmHeaderLabel
            this.m_stateConfirmHeaderLabel.AutoSize = true;
            this.m_stateConfirmHeaderLabel.BackColor = System.Drawing.Color.White;
            this.m_stateConfirmHeaderLabel.Font = FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_stateConfirmHeaderLabel.ForeColor = System.Drawing.Color.FromArgb(0, 57, 166);
            this.m_stateConfirmHeaderLabel.Location = new System.Drawing.Point(82, 38);
            this.m_stateConfirmHeaderLabel.MaximumSize = new System.Drawing.Size(579, 0);
            this.m_stateConfirmHeaderLabel.Name = "m_stateConfirmHeaderLabel";
            this.m_stateConfirmHeaderLabel.Size = new System.Drawing.Size(192, 25);
            this.m_stateConfirmHeaderLabel.TabIndex = 47;
            this.m_stateConfirmHeaderLabel.Text = "Click Next to install";
            
            this.Controls.Add(this.m_stateConfirmHeaderLabel);

            this.Name = "StateConfirmScreen";
            this.Controls.SetChildIndex(this.m_screenContentPanel, 0);
            this.Controls.SetChildIndex(this.m_buttonAreaBackground, 0);
            this.Controls.SetChildIndex(this.m_stateConfirmHeaderLabel, 0);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_stateConfirmHeaderLabel;
    }
}
