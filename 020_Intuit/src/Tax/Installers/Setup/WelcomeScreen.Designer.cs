namespace Intuit.Tax.Installers.Setup
{
    partial class WelcomeScreen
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomeScreen));
            this.m_flavorPictureBox = new System.Windows.Forms.PictureBox();
            this.m_stateWelcomTextLabel = new System.Windows.Forms.Label();
            this.m_welcomeTextLabel = new System.Windows.Forms.Label();
            this.m_buttonAreaBackground.SuspendLayout();
            this.m_screenContentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_flavorPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_screenContentPanel
            // 
            this.m_screenContentPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_screenContentPanel.BackgroundImage")));
            this.m_screenContentPanel.Controls.Add(this.m_welcomeTextLabel);
            this.m_screenContentPanel.Controls.Add(this.m_stateWelcomTextLabel);
            this.m_screenContentPanel.Controls.Add(this.m_flavorPictureBox);
            // 
            // m_flavorPictureBox
            // 
            this.m_flavorPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_flavorPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.m_flavorPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_flavorPictureBox.Location = new System.Drawing.Point(191, 52);
            this.m_flavorPictureBox.Name = "m_flavorPictureBox";
            this.m_flavorPictureBox.Size = new System.Drawing.Size(294, 219);
            this.m_flavorPictureBox.TabIndex = 11;
            this.m_flavorPictureBox.TabStop = false;
            // 
            // m_stateWelcomTextLabel
            // 
            this.m_stateWelcomTextLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_stateWelcomTextLabel.AutoSize = true;
            this.m_stateWelcomTextLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_stateWelcomTextLabel.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_stateWelcomTextLabel.Location = new System.Drawing.Point(47, 269);
            this.m_stateWelcomTextLabel.Name = "m_stateWelcomTextLabel";
            this.m_stateWelcomTextLabel.Size = new System.Drawing.Size(583, 19);
            this.m_stateWelcomTextLabel.TabIndex = 12;
            this.m_stateWelcomTextLabel.Text = "The TurboTax State setup program will install a state product on your computer.";
            this.m_stateWelcomTextLabel.Visible = false;
            // 
            // m_welcomeTextLabel
            // 
            this.m_welcomeTextLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_welcomeTextLabel.AutoSize = true;
            this.m_welcomeTextLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_welcomeTextLabel.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_welcomeTextLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(13)))), ((int)(((byte)(54)))), ((int)(((byte)(141)))));
            this.m_welcomeTextLabel.Location = new System.Drawing.Point(176, 22);
            this.m_welcomeTextLabel.Name = "m_welcomeTextLabel";
            this.m_welcomeTextLabel.Size = new System.Drawing.Size(403, 35);
            this.m_welcomeTextLabel.TabIndex = 10;
            this.m_welcomeTextLabel.Tag = "";
            this.m_welcomeTextLabel.Text = "Welcome to TurboTax 2018";
            this.m_welcomeTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // WelcomeScreen
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Name = "WelcomeScreen";
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.m_screenContentPanel.ResumeLayout(false);
            this.m_screenContentPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_flavorPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.PictureBox m_flavorPictureBox;
        private System.Windows.Forms.Label m_stateWelcomTextLabel;
        private System.Windows.Forms.Label m_welcomeTextLabel;

    }
}
