/*
 * Shows a modal error window for a setup that is missing files, with recovery help for two cases:
 * a disc install and a downloaded install. The caller picks the case with ShowCDErrorControls and
 * ShowDownloadControls. Both groups are placed over the same area, so one should be shown and the
 * other hidden before display. Clicking either help link passes that label's own text as the URL
 * to OpenLink, which first asks CheckInternetConnection and then hands the URL to the shell.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup.UI.Subclasses
{
    public class InvalidSetupDetectedDialog : Form
    {
        # region Private Members

        System.ComponentModel.IContainer components;
        System.Windows.Forms.PictureBox m_errorIconPictureBox;
        System.Windows.Forms.PictureBox pictureBox1;
        System.Windows.Forms.PictureBox pictureBox2;

        protected BitmapButton m_closeButton;
        LinkLabel m_CDHelpLinkLabel;
        Label m_CDHelpLabel;
        Label m_CDErrorDetailLabel;
        Label m_DlLabel2;
        Label m_DlLabel4;
        LinkLabel m_DlLinkLabel;
        Label m_DlLabel3;
        Label m_DlErrorDetailLabel;

        # endregion

        # region Constructor

        //**************************************************************************
        /// <summary>
        /// Constructor
        /// </summary>
        //**************************************************************************
        public InvalidSetupDetectedDialog()
        {

            InitializeComponent();
        }

        # endregion

        # region Events

        //**************************************************************************
        /// <summary>
        /// Event handler for close button
        /// Closes the dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        //**************************************************************************
        private void m_closeButton_Click(object sender, System.EventArgs e)
        {
            // The button already carries DialogResult.OK from InitializeComponent; setting it here
            // too keeps the result OK whenever this handler runs, and Close then ends ShowDialog.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        //**************************************************************************
        /// <summary>
        /// Controls the Display of Controls for CD Error
        /// </summary>
        //**************************************************************************
        public void ShowCDErrorControls(bool visibility)
        {
            // Toggles the three disc-case controls together. The detail label sits at the same
            // point as the download detail label, so showing both groups at once stacks their
            // text.
            m_CDErrorDetailLabel.Visible = visibility;
            m_CDHelpLabel.Visible = visibility;
            m_CDHelpLinkLabel.Visible = visibility;
        }

        //**************************************************************************
        /// <summary>
        /// Controls the Display of Controls for Download Error
        /// </summary>
        //**************************************************************************
        public void ShowDownloadControls(bool visibility)
        {
            // Toggles all five download-case controls as one group. Pair it with
            // ShowCDErrorControls(false) so the two messages do not overlap.
            m_DlErrorDetailLabel.Visible = visibility;
            m_DlLabel2.Visible = visibility;
            m_DlLabel3.Visible = visibility;
            m_DlLabel4.Visible = visibility;
            m_DlLinkLabel.Visible = visibility;
            
        }

        //**************************************************************************
        /// <summary>
        /// opens the selected link in browser
        /// </summary>
        /// <param name="url"></param>
        //**************************************************************************
        private void OpenLink(string url)
        {
            // Gets false only when no network was seen and the user pressed Cancel. In that case
            // nothing opens and only a log line is written.
            bool connected = CheckInternetConnection();
            
            if ( connected)
            {
                try
                {
                    // Starts the URL through the shell, which opens it in the default browser. Any
                    // exception is caught and logged, so a failed launch does not propagate out of
                    // the click handler.
                    Process.Start(url);
                }
                catch (Exception e)
                {
                    ApplicationUtils.WriteLiteLog(String.Format("Failed to open url using default browser with error {0}", e));
                }
            }
            else
            {
                ApplicationUtils.WriteLiteLog("CheckInternetConnection function failed");
            }
        }

        //**************************************************************************
        /// <summary>
        /// checks for internet connection
        /// </summary>
        //**************************************************************************
        private bool CheckInternetConnection()
        {
            // GetIsNetworkAvailable reports whether any network interface is up, not whether the
            // internet can be reached.
            bool connected = NetworkInterface.GetIsNetworkAvailable();

            if (false == connected)
            {
                // Pressing OK returns true without checking again, so the link is opened as if
                // connected; only Cancel stops it.
                DialogResult result = MessageBox.Show(this, "Please connect to Internet, then click OK.", "Internet Connection Required",
                                                        MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                if (DialogResult.Cancel == result)
                {
                    return false;
                }
            }
            return true;
        }

        //**************************************************************************
        /// <summary>
        /// opens server download page
        /// </summary>
        //**************************************************************************
        private void m_DlLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The label's displayed text is the URL, so changing its Text in InitializeComponent
            // changes where the link goes.
            OpenLink((sender as LinkLabel).Text);

        }

        //**************************************************************************
        /// <summary>
        /// opens cd replacement page
        /// </summary>
        //**************************************************************************
        private void m_CDHelpLinkLabel_Click(object sender, EventArgs e)
        {
            // This handler is wired to Click rather than LinkClicked, so a click anywhere on this
            // label opens the link.
            OpenLink((sender as LinkLabel).Text);
        }
        # endregion
        # region Protected Methods

		protected override void Dispose( bool disposing )
		{
			// Contained components are released only when disposing is true; on the finalizer
			// path, just the base class cleanup runs.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		# endregion

		# region Win Form Designer generated code

		/// <summary>
		/// Builds and positions every control, sets the fixed texts and both link URLs, and wires
		/// the three click handlers. It must run before either Show method touches the labels.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InvalidSetupDetectedDialog));
            this.m_errorIconPictureBox = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.m_CDHelpLinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_CDHelpLabel = new System.Windows.Forms.Label();
            this.m_CDErrorDetailLabel = new System.Windows.Forms.Label();
            this.m_DlLabel2 = new System.Windows.Forms.Label();
            this.m_DlLabel4 = new System.Windows.Forms.Label();
            this.m_DlLinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_DlLabel3 = new System.Windows.Forms.Label();
            this.m_DlErrorDetailLabel = new System.Windows.Forms.Label();
            this.m_closeButton = new Intuit.Tax.Installers.Setup.BitmapButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorIconPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // m_errorIconPictureBox
            // 
            this.m_errorIconPictureBox.BackColor = System.Drawing.Color.White;
            this.m_errorIconPictureBox.BackgroundImage = global::Intuit.Tax.Installers.Setup.Properties.Resources.TipIcon;
            this.m_errorIconPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_errorIconPictureBox.Location = new System.Drawing.Point(3, 51);
            this.m_errorIconPictureBox.Name = "m_errorIconPictureBox";
            this.m_errorIconPictureBox.Size = new System.Drawing.Size(36, 36);
            this.m_errorIconPictureBox.TabIndex = 14;
            this.m_errorIconPictureBox.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = global::Intuit.Tax.Installers.Setup.Properties.Resources.ErrorBanner;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1.Location = new System.Drawing.Point(-7, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(528, 45);
            this.pictureBox1.TabIndex = 16;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = global::Intuit.Tax.Installers.Setup.Properties.Resources.ErrorTaskbar;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Location = new System.Drawing.Point(-5, 229);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(526, 61);
            this.pictureBox2.TabIndex = 17;
            this.pictureBox2.TabStop = false;
            // 
            // m_CDHelpLinkLabel
            // 
            this.m_CDHelpLinkLabel.Location = new System.Drawing.Point(48, 136);
            this.m_CDHelpLinkLabel.Name = "m_CDHelpLinkLabel";
            this.m_CDHelpLinkLabel.Size = new System.Drawing.Size(439, 31);
            this.m_CDHelpLinkLabel.TabIndex = 43;
            this.m_CDHelpLinkLabel.TabStop = true;
            this.m_CDHelpLinkLabel.Text = "http://help.example/support/replacement-cd/GEN12960.html";
            this.m_CDHelpLinkLabel.Click += new System.EventHandler(this.m_CDHelpLinkLabel_Click);
            // 
            // m_CDHelpLabel
            // 
            this.m_CDHelpLabel.Location = new System.Drawing.Point(48, 118);
            this.m_CDHelpLabel.Name = "m_CDHelpLabel";
            this.m_CDHelpLabel.Size = new System.Drawing.Size(387, 18);
            this.m_CDHelpLabel.TabIndex = 42;
            this.m_CDHelpLabel.Text = "For Lost/Damaged CDs, please follow the link:";
            // 
            // m_CDErrorDetailLabel
            // 
            this.m_CDErrorDetailLabel.AutoEllipsis = true;
            this.m_CDErrorDetailLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_CDErrorDetailLabel.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_CDErrorDetailLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(67)))), ((int)(((byte)(67)))));
            this.m_CDErrorDetailLabel.Location = new System.Drawing.Point(48, 52);
            this.m_CDErrorDetailLabel.Name = "m_CDErrorDetailLabel";
            this.m_CDErrorDetailLabel.Size = new System.Drawing.Size(439, 35);
            this.m_CDErrorDetailLabel.TabIndex = 41;
            this.m_CDErrorDetailLabel.Text = "Some files are missing from the TurboTax Setup. Please reinstall using your TurboT" +
    "ax CD.";
            // 
            // m_DlLabel2
            // 
            this.m_DlLabel2.BackColor = System.Drawing.Color.Transparent;
            this.m_DlLabel2.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_DlLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(67)))), ((int)(((byte)(67)))));
            this.m_DlLabel2.Location = new System.Drawing.Point(48, 108);
            this.m_DlLabel2.Name = "m_DlLabel2";
            this.m_DlLabel2.Size = new System.Drawing.Size(132, 23);
            this.m_DlLabel2.TabIndex = 48;
            this.m_DlLabel2.Text = "Need to redownload?";
            // 
            // m_DlLabel4
            // 
            this.m_DlLabel4.Location = new System.Drawing.Point(48, 181);
            this.m_DlLabel4.Name = "m_DlLabel4";
            this.m_DlLabel4.Size = new System.Drawing.Size(439, 29);
            this.m_DlLabel4.TabIndex = 47;
            this.m_DlLabel4.Text = "If you bought TurboTax elsewhere (e.g., Amazon, Staples, etc.), please contact you" +
    "r retailer for a redownload.";
            // 
            // m_DlLinkLabel
            // 
            this.m_DlLinkLabel.Location = new System.Drawing.Point(48, 150);
            this.m_DlLinkLabel.Name = "m_DlLinkLabel";
            this.m_DlLinkLabel.Size = new System.Drawing.Size(439, 31);
            this.m_DlLinkLabel.TabIndex = 46;
            this.m_DlLinkLabel.TabStop = true;
            this.m_DlLinkLabel.Text = "http://help.example/support/redownload-purchase/GEN12451.html";
            this.m_DlLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_DlLinkLabel_LinkClicked);
            // 
            // m_DlLabel3
            // 
            this.m_DlLabel3.Location = new System.Drawing.Point(48, 131);
            this.m_DlLabel3.Name = "m_DlLabel3";
            this.m_DlLabel3.Size = new System.Drawing.Size(439, 19);
            this.m_DlLabel3.TabIndex = 45;
            this.m_DlLabel3.Text = "If you had purchased TurboTax from TurboTax.com, please follow the link:";
            // 
            // m_DlErrorDetailLabel
            // 
            this.m_DlErrorDetailLabel.AutoEllipsis = true;
            this.m_DlErrorDetailLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_DlErrorDetailLabel.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_DlErrorDetailLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(67)))), ((int)(((byte)(67)))));
            this.m_DlErrorDetailLabel.Location = new System.Drawing.Point(48, 52);
            this.m_DlErrorDetailLabel.Name = "m_DlErrorDetailLabel";
            this.m_DlErrorDetailLabel.Size = new System.Drawing.Size(439, 35);
            this.m_DlErrorDetailLabel.TabIndex = 44;
            this.m_DlErrorDetailLabel.Text = "Some files are missing from the TurboTax setup. Please reinstall using your downl" +
    "oaded copy of the TurboTax installer.";
            // 
            // m_closeButton
            // 
            this.m_closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_closeButton.AutoSize = true;
            this.m_closeButton.BackColor = System.Drawing.Color.LightSkyBlue;
            this.m_closeButton.BorderColor = System.Drawing.Color.SteelBlue;
            this.m_closeButton.BtnState = Intuit.Tax.Installers.Setup.BtnState.Normal;
            this.m_closeButton.ButtonValue = 0;
            this.m_closeButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_closeButton.DrawTextTitle = true;
            this.m_closeButton.FocusRectangleEnabled = true;
            this.m_closeButton.Font = Intuit.Tax.Installers.Setup.FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_closeButton.ForeColor = System.Drawing.Color.Black;
            this.m_closeButton.Image = null;
            this.m_closeButton.ImageBorderColor = System.Drawing.Color.SteelBlue;
            this.m_closeButton.ImageBorderEnabled = false;
            this.m_closeButton.ImageDropShadow = false;
            this.m_closeButton.ImageFocused = null;
            this.m_closeButton.ImageInactive = null;
            this.m_closeButton.ImageMouseOver = null;
            this.m_closeButton.ImageNormal = null;
            this.m_closeButton.ImagePressed = null;
            this.m_closeButton.InnerBorderColor = System.Drawing.Color.SteelBlue;
            this.m_closeButton.InnerBorderColor_Focus = System.Drawing.Color.SteelBlue;
            this.m_closeButton.InnerBorderColor_MouseOver = System.Drawing.Color.SteelBlue;
            this.m_closeButton.Location = new System.Drawing.Point(424, 249);
            this.m_closeButton.Name = "m_closeButton";
            this.m_closeButton.OffsetPressedContent = false;
            this.m_closeButton.Size = new System.Drawing.Size(74, 26);
            this.m_closeButton.StretchImage = false;
            this.m_closeButton.TabIndex = 23;
            this.m_closeButton.Tag = "Close";
            this.m_closeButton.Text = "&Close";
            this.m_closeButton.TextDropShadow = false;
            this.m_closeButton.UseVisualStyleBackColor = false;
            this.m_closeButton.Click += new System.EventHandler(this.m_closeButton_Click);
            // 
            // InvalidSetupDetectedDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(510, 287);
            this.Controls.Add(this.m_DlLabel2);
            this.Controls.Add(this.m_DlLabel4);
            this.Controls.Add(this.m_DlLinkLabel);
            this.Controls.Add(this.m_DlLabel3);
            this.Controls.Add(this.m_DlErrorDetailLabel);
            this.Controls.Add(this.m_CDHelpLinkLabel);
            this.Controls.Add(this.m_CDHelpLabel);
            this.Controls.Add(this.m_CDErrorDetailLabel);
            this.Controls.Add(this.m_closeButton);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_errorIconPictureBox);
            this.Icon = global::Intuit.Tax.Installers.Setup.Properties.Resources.ApplicationIcon;
            this.Name = "InvalidSetupDetectedDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Invalid TurboTax Setup Detected";
            ((System.ComponentModel.ISupportInitialize)(this.m_errorIconPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }




		# endregion

    }
}
