namespace Intuit.Tax.Installers.Setup
{
    partial class SuperPatchSuccessScreen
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
            this.m_stateSuccessStatusLabel = new System.Windows.Forms.Label();
            this.m_launchButton = new BitmapButton();
            this.m_buttonAreaBackground.SuspendLayout();
            this.m_screenContentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_buttonAreaBackground
            // 
            this.m_buttonAreaBackground.Controls.Add(this.m_launchButton);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_launchButton, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_defaultControl, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_backButton, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_cancelButton, 0);
            // 
            // m_screenContentPanel
            // 
            this.m_screenContentPanel.Controls.Add(this.m_stateSuccessStatusLabel);
            // 
            // m_stateSuccessStatusLabel
            // 
            this.m_stateSuccessStatusLabel.AutoSize = true;
            this.m_stateSuccessStatusLabel.BackColor = System.Drawing.Color.White;
            this.m_stateSuccessStatusLabel.Font = FontManager.Instance.GetUIFont("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_stateSuccessStatusLabel.ForeColor = System.Drawing.Color.FromArgb(0, 57, 166);
            this.m_stateSuccessStatusLabel.Location = new System.Drawing.Point(35, 26);
            this.m_stateSuccessStatusLabel.MaximumSize = new System.Drawing.Size(600, 0);
            this.m_stateSuccessStatusLabel.MinimumSize = new System.Drawing.Size(600, 0);
            this.m_stateSuccessStatusLabel.Name = "m_stateSuccessStatusLabel";
            this.m_stateSuccessStatusLabel.Size = new System.Drawing.Size(600, 22);
            this.m_stateSuccessStatusLabel.TabIndex = 37;
            this.m_stateSuccessStatusLabel.Text = "Congratulations, you have sucessfully updated TurboTax 2018.";
            // 
            // m_launchButton
            // 
            this.m_launchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_launchButton.AutoSize = true;
            this.m_launchButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_launchButton.BackColor = System.Drawing.Color.LightSkyBlue;
            this.m_launchButton.BorderColor = System.Drawing.Color.SteelBlue;
            this.m_launchButton.BtnState = BtnState.Normal;
            this.m_launchButton.ButtonValue = 0;
            this.m_launchButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_launchButton.DrawTextTitle = true;
            this.m_launchButton.FocusRectangleEnabled = true;
            this.m_launchButton.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_launchButton.ForeColor = System.Drawing.Color.Black;
            this.m_launchButton.Image = null;
            this.m_launchButton.ImageBorderColor = System.Drawing.Color.SteelBlue;
            this.m_launchButton.ImageBorderEnabled = false;
            this.m_launchButton.ImageDropShadow = false;
            this.m_launchButton.ImageFocused = null;
            this.m_launchButton.ImageInactive = null;
            this.m_launchButton.ImageMouseOver = null;
            this.m_launchButton.ImageNormal = null;
            this.m_launchButton.ImagePressed = null;
            this.m_launchButton.InnerBorderColor = System.Drawing.Color.SteelBlue;
            this.m_launchButton.InnerBorderColor_Focus = System.Drawing.Color.SteelBlue;
            this.m_launchButton.InnerBorderColor_MouseOver = System.Drawing.Color.SteelBlue;
            this.m_launchButton.Location = new System.Drawing.Point(464, 18);
            this.m_launchButton.MinimumSize = new System.Drawing.Size(197, 29);
            this.m_launchButton.Name = "m_launchButton";
            this.m_launchButton.OffsetPressedContent = false;
            this.m_launchButton.Size = new System.Drawing.Size(197, 29);
            this.m_launchButton.StretchImage = false;
            this.m_launchButton.TabIndex = 38;
            this.m_launchButton.Tag = "Launch TurboTax Now";
            this.m_launchButton.Text = "&Launch TurboTax Now";
            this.m_launchButton.TextDropShadow = false;
            this.m_launchButton.UseVisualStyleBackColor = false;
            this.m_launchButton.Click += new System.EventHandler(this.launchButton_Clicked);
            // 
            // SuperPatchSuccessScreen
            // 
            this.Name = "SuperPatchSuccessScreen";
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.m_screenContentPanel.ResumeLayout(false);
            this.m_screenContentPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label m_stateSuccessStatusLabel;
        private BitmapButton m_launchButton;
    }
}
