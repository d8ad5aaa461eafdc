namespace Intuit.Tax.Installers.Setup
{
    partial class RepairCompleteScreen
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
            this.m_repairDescriptionText = new System.Windows.Forms.Label();
            this.m_repairCompleteHeaderLabel = new System.Windows.Forms.Label();
            this.m_exitButton = new Intuit.Tax.Installers.Setup.BitmapButton();
            this.m_buttonAreaBackground.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_buttonAreaBackground
            // 
            this.m_buttonAreaBackground.Controls.Add(this.m_exitButton);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_defaultControl, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_exitButton, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_backButton, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_cancelButton, 0);
            // 
            // m_repairDescriptionText
            // 
            this.m_repairDescriptionText.AutoSize = true;
            this.m_repairDescriptionText.BackColor = System.Drawing.Color.White;
            this.m_repairDescriptionText.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_repairDescriptionText.Location = new System.Drawing.Point(92, 82);
            this.m_repairDescriptionText.MaximumSize = new System.Drawing.Size(550, 0);
            this.m_repairDescriptionText.Name = "m_repairDescriptionText";
            this.m_repairDescriptionText.Size = new System.Drawing.Size(358, 16);
            this.m_repairDescriptionText.TabIndex = 48;
            this.m_repairDescriptionText.Text = "Your TurboTax 2018 program has been repaired successfully.";
            // 
            // m_repairCompleteHeaderLabel
            // 
            this.m_repairCompleteHeaderLabel.AutoSize = true;
            this.m_repairCompleteHeaderLabel.BackColor = System.Drawing.Color.White;
            this.m_repairCompleteHeaderLabel.Font = FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_repairCompleteHeaderLabel.ForeColor = System.Drawing.Color.FromArgb(0, 57, 166);
            this.m_repairCompleteHeaderLabel.Location = new System.Drawing.Point(82, 38);
            this.m_repairCompleteHeaderLabel.Name = "m_repairCompleteHeaderLabel";
            this.m_repairCompleteHeaderLabel.Size = new System.Drawing.Size(175, 25);
            this.m_repairCompleteHeaderLabel.TabIndex = 47;
            this.m_repairCompleteHeaderLabel.Text = "Repair Complete";
            // 
            // m_exitButton
            // 
            this.m_exitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_exitButton.AutoSize = true;
            this.m_exitButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_exitButton.BackColor = System.Drawing.Color.LightSkyBlue;
            this.m_exitButton.BorderColor = System.Drawing.Color.SteelBlue;
            this.m_exitButton.BtnState = Intuit.Tax.Installers.Setup.BtnState.Normal;
            this.m_exitButton.ButtonValue = 0;
            this.m_exitButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_exitButton.DrawTextTitle = true;
            this.m_exitButton.FocusRectangleEnabled = true;
            this.m_exitButton.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_exitButton.ForeColor = System.Drawing.Color.Black;
            this.m_exitButton.Image = null;
            this.m_exitButton.ImageBorderColor = System.Drawing.Color.SteelBlue;
            this.m_exitButton.ImageBorderEnabled = false;
            this.m_exitButton.ImageDropShadow = false;
            this.m_exitButton.ImageFocused = null;
            this.m_exitButton.ImageInactive = null;
            this.m_exitButton.ImageMouseOver = null;
            this.m_exitButton.ImageNormal = null;
            this.m_exitButton.ImagePressed = null;
            this.m_exitButton.InnerBorderColor = System.Drawing.Color.SteelBlue;
            this.m_exitButton.InnerBorderColor_Focus = System.Drawing.Color.SteelBlue;
            this.m_exitButton.InnerBorderColor_MouseOver = System.Drawing.Color.SteelBlue;
            this.m_exitButton.Location = new System.Drawing.Point(587, 18);
            this.m_exitButton.MinimumSize = new System.Drawing.Size(74, 29);
            this.m_exitButton.Name = "m_exitButton";
            this.m_exitButton.OffsetPressedContent = false;
            this.m_exitButton.Size = new System.Drawing.Size(74, 29);
            this.m_exitButton.StretchImage = false;
            this.m_exitButton.TabIndex = 0;
            this.m_exitButton.Tag = "Done";
            this.m_exitButton.Text = "&Done";
            this.m_exitButton.TextDropShadow = false;
            this.m_exitButton.UseVisualStyleBackColor = false;
            this.m_exitButton.Click += new System.EventHandler(this.m_exitButton_Click);
            // 
            // RepairCompleteScreen
            // 
            this.Controls.Add(this.m_repairDescriptionText);
            this.Controls.Add(this.m_repairCompleteHeaderLabel);
            this.Name = "RepairCompleteScreen";
            this.Controls.SetChildIndex(this.m_screenContentPanel, 0);
            this.Controls.SetChildIndex(this.m_buttonAreaBackground, 0);
            this.Controls.SetChildIndex(this.m_repairCompleteHeaderLabel, 0);
            this.Controls.SetChildIndex(this.m_repairDescriptionText, 0);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label m_repairDescriptionText;
        private System.Windows.Forms.Label m_repairCompleteHeaderLabel;
        private BitmapButton m_exitButton;
    }
}
