namespace Intuit.Tax.Installers.Setup
{
    partial class UpdateOptionsScreen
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
            this.m_updatesTextHeaderLabel = new System.Windows.Forms.Label();
            this.m_aboutProgramsLabel = new System.Windows.Forms.LinkLabel();
            this.m_autoDnldDetails = new System.Windows.Forms.LinkLabel();
            this.m_comboBox = new System.Windows.Forms.ComboBox();
            this.m_buttonAreaBackground.SuspendLayout();
            this.m_screenContentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_screenContentPanel
            // 
            this.m_screenContentPanel.Controls.Add(this.m_comboBox);
            this.m_screenContentPanel.Controls.Add(this.m_autoDnldDetails);
            this.m_screenContentPanel.Controls.Add(this.m_aboutProgramsLabel);
            this.m_screenContentPanel.Controls.Add(this.m_updatesTextHeaderLabel);
            // 
            // m_updatesTextHeaderLabel
            // 
            this.m_updatesTextHeaderLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_updatesTextHeaderLabel.AutoSize = true;
            this.m_updatesTextHeaderLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_updatesTextHeaderLabel.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_updatesTextHeaderLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(57)))), ((int)(((byte)(166)))));
            this.m_updatesTextHeaderLabel.Location = new System.Drawing.Point(82, 38);
            this.m_updatesTextHeaderLabel.Name = "m_updatesTextHeaderLabel";
            this.m_updatesTextHeaderLabel.Size = new System.Drawing.Size(448, 32);
            this.m_updatesTextHeaderLabel.TabIndex = 6;
            this.m_updatesTextHeaderLabel.Text = "How Do You Want to Get Updates?";
            // 
            // m_aboutProgramsLabel
            // 
            this.m_aboutProgramsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_aboutProgramsLabel.AutoSize = true;
            this.m_aboutProgramsLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_aboutProgramsLabel.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_aboutProgramsLabel.ForeColor = System.Drawing.Color.Black;
            this.m_aboutProgramsLabel.LinkArea = new System.Windows.Forms.LinkArea(160, 170);
                this.m_aboutProgramsLabel.Location = new System.Drawing.Point(92, 74);
            this.m_aboutProgramsLabel.MaximumSize = new System.Drawing.Size(640, 0);
            this.m_aboutProgramsLabel.MinimumSize = new System.Drawing.Size(0, 40);
            this.m_aboutProgramsLabel.Name = "m_aboutProgramsLabel";
            this.m_aboutProgramsLabel.Size = new System.Drawing.Size(484, 62);
            this.m_aboutProgramsLabel.TabIndex = 6;
            this.m_aboutProgramsLabel.TabStop = true;
            this.m_aboutProgramsLabel.Text = "TurboTax needs to be updated as tax forms become available. \r\nThe TurboTax Update" +
    "r is always running on your computer to \r\nensure you get the latest revisions. " +
    "Learn More\r\n";
            this.m_aboutProgramsLabel.UseCompatibleTextRendering = true;
            this.m_aboutProgramsLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.aboutUpdates_Clicked);
            // 
            // m_autoDnldDetails
            // 
            this.m_autoDnldDetails.AutoEllipsis = true;
            this.m_autoDnldDetails.AutoSize = true;
            this.m_autoDnldDetails.BackColor = System.Drawing.Color.Transparent;
            this.m_autoDnldDetails.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_autoDnldDetails.ForeColor = System.Drawing.Color.Black;
                    this.m_autoDnldDetails.Location = new System.Drawing.Point(93, 173);
            this.m_autoDnldDetails.LinkArea = new System.Windows.Forms.LinkArea();
            this.m_autoDnldDetails.MaximumSize = new System.Drawing.Size(532, 0);
            this.m_autoDnldDetails.MinimumSize = new System.Drawing.Size(532, 0);
            this.m_autoDnldDetails.Name = "m_autoDnldDetails";
            this.m_autoDnldDetails.Size = new System.Drawing.Size(532, 43);
            this.m_autoDnldDetails.TabIndex = 10;
            this.m_autoDnldDetails.TabStop = true;
            this.m_autoDnldDetails.Text = "Download updates without interrupting you, even when you’re not using TurboTax. " +
    "(Recommended)\r\n";
            this.m_autoDnldDetails.UseCompatibleTextRendering = true;
                // 
                // m_comboBox
                // 
                this.m_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
                this.m_comboBox.FormattingEnabled = true;
                this.m_comboBox.Items.AddRange(new object[] {
            "Automatic",
            "Ask me first",
            "I want to get updates on my own"});
                this.m_comboBox.Location = new System.Drawing.Point(95, 136);
                this.m_comboBox.Name = "m_comboBox";
                this.m_comboBox.Size = new System.Drawing.Size(194, 24);
                this.m_comboBox.TabIndex = 13;
                this.m_comboBox.Text = "Automatic";
                this.m_comboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
                // 
                // UpdateOptionsScreen
                // 
                this.BackColor = System.Drawing.Color.Transparent;
                this.Name = "UpdateOptionsScreen";
                this.SizeChanged += new System.EventHandler(this.ResizeAndRepositionContents);
                this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
                this.m_buttonAreaBackground.ResumeLayout(false);
                this.m_buttonAreaBackground.PerformLayout();
                this.m_screenContentPanel.ResumeLayout(false);
                this.m_screenContentPanel.PerformLayout();
                this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label m_updatesTextHeaderLabel;
        private System.Windows.Forms.LinkLabel m_aboutProgramsLabel;
        private System.Windows.Forms.LinkLabel m_autoDnldDetails;
        private System.Windows.Forms.ComboBox m_comboBox;
    }
}
