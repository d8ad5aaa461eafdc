namespace Intuit.Tax.Installers.Setup
{
    partial class LicenseAgreement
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
            // components is disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base screen is always disposed, whatever the value of disposing.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Intuit.Tax.Installers.Setup.LicenseAgreement));
            this.m_slaTextDetail = new System.Windows.Forms.Label();
            this.m_pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
            this.m_printDialog = new System.Windows.Forms.PrintDialog();
            this.m_printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
            this.m_printDocument = new System.Drawing.Printing.PrintDocument();
            this.m_saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.m_slaTextView = new Intuit.Tax.Installers.Setup.PrintableRichTextBox();
            this.m_acceptButton = new Intuit.Tax.Installers.Setup.BitmapButton();
            this.m_saveButton = new Intuit.Tax.Installers.Setup.BitmapButton();
            this.m_printButton = new Intuit.Tax.Installers.Setup.BitmapButton();
            this.m_levelOne = new Intuit.Tax.Installers.Setup.BitmapButton();
            this.m_levelThree = new Intuit.Tax.Installers.Setup.BitmapButton();
            this.m_levelTwo = new Intuit.Tax.Installers.Setup.BitmapButton();
            this.m_buttonAreaBackground.SuspendLayout();
            this.m_screenContentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_buttonAreaBackground
            // 
            this.m_buttonAreaBackground.Controls.Add(this.m_printButton);
            this.m_buttonAreaBackground.Controls.Add(this.m_saveButton);
            this.m_buttonAreaBackground.Controls.Add(this.m_acceptButton);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_defaultControl, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_backButton, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_cancelButton, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_acceptButton, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_saveButton, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_printButton, 0);
            // 
            // m_screenContentPanel
            // 
            this.m_screenContentPanel.Controls.Add(this.m_levelTwo);
            this.m_screenContentPanel.Controls.Add(this.m_levelThree);
            this.m_screenContentPanel.Controls.Add(this.m_levelOne);
            // 
            // m_slaTextDetail
            // 
            this.m_slaTextDetail.AutoSize = true;
            this.m_slaTextDetail.BackColor = System.Drawing.Color.White;
            this.m_slaTextDetail.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_slaTextDetail.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(57)))), ((int)(((byte)(166)))));
            this.m_slaTextDetail.Location = new System.Drawing.Point(16, 12);
            this.m_slaTextDetail.Name = "m_slaTextDetail";
            this.m_slaTextDetail.Size = new System.Drawing.Size(197, 25);
            this.m_slaTextDetail.TabIndex = 30;
            this.m_slaTextDetail.Text = "License Agreement";
            // 
            // m_printDialog
            // 
            this.m_printDialog.UseEXDialog = true;
            // 
            // m_printPreviewDialog
            // 
            this.m_printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.m_printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.m_printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            this.m_printPreviewDialog.Enabled = true;
            this.m_printPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("m_printPreviewDialog.Icon")));
            this.m_printPreviewDialog.Name = "m_printPreviewDialog";
            this.m_printPreviewDialog.Visible = false;
            // 
            // m_printDocument
            // 
            this.m_printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
            this.m_printDocument.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument_BeginPrint);
            // 
            // m_saveFileDialog
            // 
            this.m_saveFileDialog.DefaultExt = "rtf";
            this.m_saveFileDialog.FileName = "TurboTaxLicenseAgreement";
            this.m_saveFileDialog.Filter = "Rich Text Format (*.rtf)|*.rtf";
            this.m_saveFileDialog.Title = "Save License Agreement";
            // 
            // m_slaTextView
            // 
            this.m_slaTextView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_slaTextView.BackColor = System.Drawing.Color.White;
            this.m_slaTextView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_slaTextView.Location = new System.Drawing.Point(14, 47);
            this.m_slaTextView.Margin = new System.Windows.Forms.Padding(1);
            this.m_slaTextView.Name = "m_slaTextView";
            this.m_slaTextView.ReadOnly = true;
            this.m_slaTextView.Size = new System.Drawing.Size(645, 269);
            this.m_slaTextView.TabIndex = 8;
            this.m_slaTextView.Text = "";
            this.m_slaTextView.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.licenseFileLinkClicked);
            // 
            // m_acceptButton
            // 
            this.m_acceptButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_acceptButton.AutoSize = true;
            this.m_acceptButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_acceptButton.BackColor = System.Drawing.Color.LightSkyBlue;
            this.m_acceptButton.BorderColor = System.Drawing.Color.SteelBlue;
            this.m_acceptButton.BtnState = BtnState.Normal;
            this.m_acceptButton.ButtonValue = 0;
            this.m_acceptButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_acceptButton.DrawTextTitle = true;
            this.m_acceptButton.FocusRectangleEnabled = true;
            this.m_acceptButton.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_acceptButton.ForeColor = System.Drawing.Color.Black;
            this.m_acceptButton.Image = null;
            this.m_acceptButton.ImageBorderColor = System.Drawing.Color.SteelBlue;
            this.m_acceptButton.ImageBorderEnabled = false;
            this.m_acceptButton.ImageDropShadow = false;
            this.m_acceptButton.ImageFocused = null;
            this.m_acceptButton.ImageInactive = null;
            this.m_acceptButton.ImageMouseOver = null;
            this.m_acceptButton.ImageNormal = null;
            this.m_acceptButton.ImagePressed = null;
            this.m_acceptButton.InnerBorderColor = System.Drawing.Color.SteelBlue;
            this.m_acceptButton.InnerBorderColor_Focus = System.Drawing.Color.SteelBlue;
            this.m_acceptButton.InnerBorderColor_MouseOver = System.Drawing.Color.SteelBlue;
            this.m_acceptButton.Location = new System.Drawing.Point(587, 18);
            this.m_acceptButton.MinimumSize = new System.Drawing.Size(74, 29);
            this.m_acceptButton.Name = "m_acceptButton";
            this.m_acceptButton.OffsetPressedContent = false;
            this.m_acceptButton.Size = new System.Drawing.Size(74, 29);
            this.m_acceptButton.StretchImage = false;
            this.m_acceptButton.TabIndex = 0;
            this.m_acceptButton.Tag = "Agree";
            this.m_acceptButton.Text = "&I Agree";
            this.m_acceptButton.TextDropShadow = false;
            this.m_acceptButton.UseVisualStyleBackColor = false;
            // 
            // m_saveButton
            // 
            this.m_saveButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_saveButton.AutoSize = true;
            this.m_saveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_saveButton.BackColor = System.Drawing.Color.LightGray;
            this.m_saveButton.BorderColor = System.Drawing.Color.DarkGray;
            this.m_saveButton.BtnState = BtnState.Normal;
            this.m_saveButton.ButtonValue = 0;
            this.m_saveButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_saveButton.DrawTextTitle = true;
            this.m_saveButton.FocusRectangleEnabled = true;
            this.m_saveButton.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_saveButton.ForeColor = System.Drawing.Color.Black;
            this.m_saveButton.Image = null;
            this.m_saveButton.ImageBorderColor = System.Drawing.Color.DarkGray;
            this.m_saveButton.ImageBorderEnabled = false;
            this.m_saveButton.ImageDropShadow = false;
            this.m_saveButton.ImageFocused = null;
            this.m_saveButton.ImageInactive = null;
            this.m_saveButton.ImageMouseOver = null;
            this.m_saveButton.ImageNormal = null;
            this.m_saveButton.ImagePressed = null;
            this.m_saveButton.InnerBorderColor = System.Drawing.Color.DarkGray;
            this.m_saveButton.InnerBorderColor_Focus = System.Drawing.Color.DarkGray;
            this.m_saveButton.InnerBorderColor_MouseOver = System.Drawing.Color.DarkGray;
            this.m_saveButton.Location = new System.Drawing.Point(153, 18);
            this.m_saveButton.MinimumSize = new System.Drawing.Size(81, 29);
            this.m_saveButton.Name = "m_saveButton";
            this.m_saveButton.OffsetPressedContent = false;
            this.m_saveButton.Size = new System.Drawing.Size(81, 29);
            this.m_saveButton.StretchImage = false;
            this.m_saveButton.TabIndex = 3;
            this.m_saveButton.Tag = "Save";
            this.m_saveButton.Text = "&Save As...";
            this.m_saveButton.TextDropShadow = false;
            this.m_saveButton.UseVisualStyleBackColor = false;
            this.m_saveButton.Click += new System.EventHandler(this.saveButtonClicked);
            // 
            // m_printButton
            // 
            this.m_printButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_printButton.AutoSize = true;
            this.m_printButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_printButton.BackColor = System.Drawing.Color.LightGray;
            this.m_printButton.BorderColor = System.Drawing.Color.DarkGray;
            this.m_printButton.BtnState = BtnState.Normal;
            this.m_printButton.ButtonValue = 0;
            this.m_printButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_printButton.DrawTextTitle = true;
            this.m_printButton.FocusRectangleEnabled = true;
            this.m_printButton.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_printButton.ForeColor = System.Drawing.Color.Black;
            this.m_printButton.Image = null;
            this.m_printButton.ImageBorderColor = System.Drawing.Color.DarkGray;
            this.m_printButton.ImageBorderEnabled = false;
            this.m_printButton.ImageDropShadow = false;
            this.m_printButton.ImageFocused = null;
            this.m_printButton.ImageInactive = null;
            this.m_printButton.ImageMouseOver = null;
            this.m_printButton.ImageNormal = null;
            this.m_printButton.ImagePressed = null;
            this.m_printButton.InnerBorderColor = System.Drawing.Color.DarkGray;
            this.m_printButton.InnerBorderColor_Focus = System.Drawing.Color.DarkGray;
            this.m_printButton.InnerBorderColor_MouseOver = System.Drawing.Color.DarkGray;
            this.m_printButton.Location = new System.Drawing.Point(240, 18);
            this.m_printButton.MinimumSize = new System.Drawing.Size(60, 29);
            this.m_printButton.Name = "m_printButton";
            this.m_printButton.OffsetPressedContent = false;
            this.m_printButton.Size = new System.Drawing.Size(60, 29);
            this.m_printButton.StretchImage = false;
            this.m_printButton.TabIndex = 4;
            this.m_printButton.Tag = "Print";
            this.m_printButton.Text = "&Print...";
            this.m_printButton.TextDropShadow = false;
            this.m_printButton.UseVisualStyleBackColor = false;
            this.m_printButton.Click += new System.EventHandler(this.printButtonClicked);
            // 
            // m_levelOne
            // 
            this.m_levelOne.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_levelOne.AutoSize = true;
            this.m_levelOne.BorderColor = System.Drawing.Color.LightGray;
            this.m_levelOne.BtnState = BtnState.Normal;
            this.m_levelOne.ButtonValue = 0;
            this.m_levelOne.DrawTextTitle = false;
            this.m_levelOne.FocusRectangleEnabled = true;
            this.m_levelOne.Image = null;
            this.m_levelOne.ImageBorderColor = System.Drawing.Color.LightGray;
            this.m_levelOne.ImageBorderEnabled = false;
            this.m_levelOne.ImageDropShadow = false;
            this.m_levelOne.ImageFocused = null;
            this.m_levelOne.ImageInactive = null;
            this.m_levelOne.ImageMouseOver = null;
            this.m_levelOne.ImageNormal = global::Intuit.Tax.Installers.Setup.Properties.Resources.ZoomOneUp;
            this.m_levelOne.ImagePressed = global::Intuit.Tax.Installers.Setup.Properties.Resources.ZoomOneDown;
            this.m_levelOne.InnerBorderColor = System.Drawing.Color.LightGray;
            this.m_levelOne.InnerBorderColor_Focus = System.Drawing.Color.LightGray;
            this.m_levelOne.InnerBorderColor_MouseOver = System.Drawing.Color.LightGray;
            this.m_levelOne.Location = new System.Drawing.Point(571, 16);
            this.m_levelOne.Name = "m_levelOne";
            this.m_levelOne.OffsetPressedContent = false;
            this.m_levelOne.Size = new System.Drawing.Size(27, 27);
            this.m_levelOne.StretchImage = true;
            this.m_levelOne.TabIndex = 11;
            this.m_levelOne.Tag = "Zoom One";
            this.m_levelOne.TextDropShadow = true;
            this.m_levelOne.UseVisualStyleBackColor = true;
            this.m_levelOne.Click += new System.EventHandler(this.licenseZoomLevel_Click);
            // 
            // m_levelThree
            // 
            this.m_levelThree.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_levelThree.AutoSize = true;
            this.m_levelThree.BorderColor = System.Drawing.Color.LightGray;
            this.m_levelThree.BtnState = BtnState.Normal;
            this.m_levelThree.ButtonValue = 0;
            this.m_levelThree.DrawTextTitle = false;
            this.m_levelThree.FocusRectangleEnabled = true;
            this.m_levelThree.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_levelThree.Image = null;
            this.m_levelThree.ImageBorderColor = System.Drawing.Color.LightGray;
            this.m_levelThree.ImageBorderEnabled = false;
            this.m_levelThree.ImageDropShadow = false;
            this.m_levelThree.ImageFocused = null;
            this.m_levelThree.ImageInactive = null;
            this.m_levelThree.ImageMouseOver = null;
            this.m_levelThree.ImageNormal = global::Intuit.Tax.Installers.Setup.Properties.Resources.ZoomThreeUp;
            this.m_levelThree.ImagePressed = global::Intuit.Tax.Installers.Setup.Properties.Resources.ZoomThreeDown;
            this.m_levelThree.InnerBorderColor = System.Drawing.Color.LightGray;
            this.m_levelThree.InnerBorderColor_Focus = System.Drawing.Color.LightGray;
            this.m_levelThree.InnerBorderColor_MouseOver = System.Drawing.Color.LightGray;
            this.m_levelThree.Location = new System.Drawing.Point(631, 16);
            this.m_levelThree.Name = "m_levelThree";
            this.m_levelThree.OffsetPressedContent = false;
            this.m_levelThree.Size = new System.Drawing.Size(27, 27);
            this.m_levelThree.StretchImage = true;
            this.m_levelThree.TabIndex = 12;
            this.m_levelThree.Tag = "Zoom Three";
            this.m_levelThree.TextDropShadow = true;
            this.m_levelThree.UseVisualStyleBackColor = true;
            this.m_levelThree.Click += new System.EventHandler(this.licenseZoomLevel_Click);
            // 
            // m_levelTwo
            // 
            this.m_levelTwo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_levelTwo.AutoSize = true;
            this.m_levelTwo.BorderColor = System.Drawing.Color.LightGray;
            this.m_levelTwo.BtnState = BtnState.Normal;
            this.m_levelTwo.ButtonValue = 0;
            this.m_levelTwo.DrawTextTitle = false;
            this.m_levelTwo.FocusRectangleEnabled = true;
            this.m_levelTwo.Image = null;
            this.m_levelTwo.ImageBorderColor = System.Drawing.Color.LightGray;
            this.m_levelTwo.ImageBorderEnabled = false;
            this.m_levelTwo.ImageDropShadow = false;
            this.m_levelTwo.ImageFocused = null;
            this.m_levelTwo.ImageInactive = null;
            this.m_levelTwo.ImageMouseOver = null;
            this.m_levelTwo.ImageNormal = global::Intuit.Tax.Installers.Setup.Properties.Resources.ZoomTwoUp;
            this.m_levelTwo.ImagePressed = global::Intuit.Tax.Installers.Setup.Properties.Resources.ZoomTwoDown;
            this.m_levelTwo.InnerBorderColor = System.Drawing.Color.LightGray;
            this.m_levelTwo.InnerBorderColor_Focus = System.Drawing.Color.LightGray;
            this.m_levelTwo.InnerBorderColor_MouseOver = System.Drawing.Color.LightGray;
            this.m_levelTwo.Location = new System.Drawing.Point(601, 16);
            this.m_levelTwo.Name = "m_levelTwo";
            this.m_levelTwo.OffsetPressedContent = false;
            this.m_levelTwo.Size = new System.Drawing.Size(27, 27);
            this.m_levelTwo.StretchImage = true;
            this.m_levelTwo.TabIndex = 13;
            this.m_levelTwo.Tag = "Zoom Two";
            this.m_levelTwo.TextDropShadow = true;
            this.m_levelTwo.UseVisualStyleBackColor = true;
            this.m_levelTwo.Click += new System.EventHandler(this.licenseZoomLevel_Click);
            // 
            // LicenseAgreement
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_slaTextView);
            this.Controls.Add(this.m_slaTextDetail);
            this.Name = "LicenseAgreement";
            this.SizeChanged += new System.EventHandler(this.ResizeAndRepositionItems);
            this.Controls.SetChildIndex(this.m_buttonAreaBackground, 0);
            this.Controls.SetChildIndex(this.m_screenContentPanel, 0);
            this.Controls.SetChildIndex(this.m_slaTextDetail, 0);
            this.Controls.SetChildIndex(this.m_slaTextView, 0);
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

        private System.Windows.Forms.Label m_slaTextDetail;
        private System.Drawing.Printing.PrintDocument m_printDocument;
        private System.Windows.Forms.PageSetupDialog m_pageSetupDialog;
        private System.Windows.Forms.PrintDialog m_printDialog;
        private System.Windows.Forms.PrintPreviewDialog m_printPreviewDialog;
        private System.Windows.Forms.SaveFileDialog m_saveFileDialog;
        /// <summary>
        /// PrintableRichTextBox supplies the Print(start, end, args) overload used for page-by-page
        /// printing.
        /// </summary>
        private PrintableRichTextBox m_slaTextView;
        private BitmapButton m_acceptButton;
        private BitmapButton m_saveButton;
        private BitmapButton m_printButton;
        /// <summary>
        /// The three zoom buttons share licenseZoomLevel_Click and are told apart only by their Tag
        /// strings.
        /// </summary>
        private BitmapButton m_levelOne;
        private BitmapButton m_levelTwo;
        private BitmapButton m_levelThree;

    }
}
