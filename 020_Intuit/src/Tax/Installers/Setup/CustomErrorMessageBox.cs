/*
 * Shows an installer error or reboot prompt as a fixed-size dialog with a bold message, up to two
 * detail lines and buttons along the bottom. The four-argument constructor fills one detail line
 * and hides it when empty. The six-argument constructor can switch to reboot mode, where the close
 * button reads Restart Now and the hidden Restart Later button is shown. The close button records
 * true and closes the form, Restart Later records false, and callers read the choice through
 * RebootNow.
 */
using System;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    public class CustomErrorMessageBox : Form
    {
        private Form m_parent;
        /// <summary>
        /// Set to true by the close button and to false by Restart Later; it stays false if the
        /// dialog is closed any other way.
        /// </summary>
        private bool m_rebootNow;

        #region SupportClasses
        /// Required designer variable.
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox m_errorMessageBoxTaskBar;
        private System.Windows.Forms.PictureBox m_errorBannerPict;
        private System.Windows.Forms.PictureBox m_errorIconPictureBox;
        private System.Windows.Forms.Label m_errorMessageLabel;
        private System.Windows.Forms.Label m_errorMessageDetailLabel1;
        protected BitmapButton m_closeButton;
        protected BitmapButton m_restartLater;
        private System.Windows.Forms.Label m_errorMessageDetailLabel2;
        #endregion

        public CustomErrorMessageBox(Form owner, string caption, string message, string detail)
        {
            InitializeComponent();

            if (owner != null)
            { m_parent = owner; }

            this.Text = caption;
            m_errorMessageLabel.Text = message;

            // A null or empty detail hides the first detail line, and this constructor never gives
            // the second detail label any text.
            if (String.IsNullOrEmpty(detail))
            {
                m_errorMessageDetailLabel1.Hide();
            }
            else
            {
                m_errorMessageDetailLabel1.Text = detail;
            }

            // Pressing Enter triggers the close button, so it also records true.
            AcceptButton = m_closeButton;
        }

	    public CustomErrorMessageBox(Form owner, string caption, string message, string detail1,
            string detail2, MessageBoxType type)
        {
            InitializeComponent();

            // Reboot mode reuses the close button as Restart Now, and Restart Later, which the
            // designer settings leave invisible, is shown only here; unlike the other constructor,
            // no AcceptButton is set.
            if (type == MessageBoxType.REBOOT)
            {
                m_closeButton.Tag = "Restart Now";
                m_closeButton.Text = "&Restart Now";
                m_restartLater.Show();
            }

            if (owner != null)
            { m_parent = owner; }

            this.Text = caption;
            m_errorMessageLabel.Text = message;

            // Empty details leave their labels visible but without text.
            if (!String.IsNullOrEmpty(detail1))
            {
                m_errorMessageDetailLabel1.Text = detail1;
            }

            if (!String.IsNullOrEmpty(detail2))
            {
                m_errorMessageDetailLabel2.Text = detail2;
            }

            // ERROR and REBOOT replace the designer's ErrorIcon with WarningIcon, and any other
            // type keeps ErrorIcon.
            if (type == MessageBoxType.ERROR || type == MessageBoxType.REBOOT)
            {
                m_errorIconPictureBox.BackgroundImage = Properties.Resources.WarningIcon;
            }
        }

        /// <summary>
        /// Returns the value set by the last button handler that ran.
        /// </summary>
        public bool RebootNow()
        {
            return m_rebootNow;
        }

		#region EventHandlers
		private void closeButton_Click(object sender, EventArgs e)
		{
			// This also runs in plain error mode, so RebootNow reports true after any box closed
			// with this button.
			m_rebootNow = true;
			DialogResult = DialogResult.Cancel;
			Close();
		}

        private void m_restartLater_Click(object sender, EventArgs e)
        {
            // Records the choice but does not call Close itself.
            m_rebootNow = false;
        }

		#endregion
		#region Component Designer generated code
		/// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomErrorMessageBox));
			this.m_errorMessageBoxTaskBar = new System.Windows.Forms.PictureBox();
			this.m_errorBannerPict = new System.Windows.Forms.PictureBox();
			this.m_errorIconPictureBox = new System.Windows.Forms.PictureBox();
			this.m_errorMessageLabel = new System.Windows.Forms.Label();
			this.m_errorMessageDetailLabel1 = new System.Windows.Forms.Label();
            this.m_errorMessageDetailLabel2 = new System.Windows.Forms.Label();
            this.m_restartLater = new BitmapButton();
            this.m_closeButton = new BitmapButton();
			((System.ComponentModel.ISupportInitialize)(this.m_errorMessageBoxTaskBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_errorBannerPict)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_errorIconPictureBox)).BeginInit();
			this.SuspendLayout();
			//
			// m_errorMessageBoxTaskBar
			//
			this.m_errorMessageBoxTaskBar.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left)
				| AnchorStyles.Right);
			this.m_errorMessageBoxTaskBar.BackgroundImage = Properties.Resources.ErrorTaskbar;
			this.m_errorMessageBoxTaskBar.BackgroundImageLayout = ImageLayout.Stretch;
			this.m_errorMessageBoxTaskBar.Location = new System.Drawing.Point(0, 224);
			this.m_errorMessageBoxTaskBar.Margin = new Padding(0);
			this.m_errorMessageBoxTaskBar.Name = "m_errorMessageBoxTaskBar";
			this.m_errorMessageBoxTaskBar.Size = new System.Drawing.Size(396, 51);
			this.m_errorMessageBoxTaskBar.SizeMode = PictureBoxSizeMode.StretchImage;
			this.m_errorMessageBoxTaskBar.TabIndex = 11;
			this.m_errorMessageBoxTaskBar.TabStop = false;
			//
			// m_errorBannerPict
			//
			this.m_errorBannerPict.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
				| AnchorStyles.Right);
			this.m_errorBannerPict.BackgroundImageLayout = ImageLayout.Stretch;
			this.m_errorBannerPict.Image = Properties.Resources.ErrorBanner;
			this.m_errorBannerPict.Location = new System.Drawing.Point(-4, 0);
			this.m_errorBannerPict.Margin = new Padding(0);
			this.m_errorBannerPict.Name = "m_errorBannerPict";
			this.m_errorBannerPict.Size = new System.Drawing.Size(400, 50);
			this.m_errorBannerPict.SizeMode = PictureBoxSizeMode.StretchImage;
			this.m_errorBannerPict.TabIndex = 12;
			this.m_errorBannerPict.TabStop = false;

			//
			// m_errorIconPictureBox
			//
			this.m_errorIconPictureBox.BackColor = System.Drawing.Color.White;
            this.m_errorIconPictureBox.BackgroundImage = Properties.Resources.ErrorIcon;
			this.m_errorIconPictureBox.BackgroundImageLayout = ImageLayout.Stretch;
			this.m_errorIconPictureBox.Location = new System.Drawing.Point(12, 64);
			this.m_errorIconPictureBox.Name = "m_errorIconPictureBox";
			this.m_errorIconPictureBox.Size = new System.Drawing.Size(36, 36);
			this.m_errorIconPictureBox.TabIndex = 13;
			this.m_errorIconPictureBox.TabStop = false;
			//
			// m_errorMessageLabel
			//
			this.m_errorMessageLabel.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
				| AnchorStyles.Right);
			this.m_errorMessageLabel.AutoEllipsis = true;
			this.m_errorMessageLabel.AutoSize = true;
			this.m_errorMessageLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_errorMessageLabel.Font = FontManager.Instance.GetUIFont("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_errorMessageLabel.ForeColor = System.Drawing.Color.FromArgb((int)((byte)(13)), (int)((byte)(54)), (int)((byte)(141)));
			this.m_errorMessageLabel.Location = new System.Drawing.Point(54, 73);
			this.m_errorMessageLabel.MaximumSize = new System.Drawing.Size(340, 0);
			this.m_errorMessageLabel.Name = "m_errorMessageLabel";
			this.m_errorMessageLabel.Size = new System.Drawing.Size(310, 18);
			this.m_errorMessageLabel.TabIndex = 14;
			this.m_errorMessageLabel.Text = "Are you sure you want to exit the program?";
			//
			// m_errorMessageDetailLabel1
			//
			this.m_errorMessageDetailLabel1.AutoEllipsis = true;
			this.m_errorMessageDetailLabel1.BackColor = System.Drawing.Color.Transparent;
			this.m_errorMessageDetailLabel1.Font = FontManager.Instance.GetUIFont("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_errorMessageDetailLabel1.ForeColor = System.Drawing.Color.Black;
			this.m_errorMessageDetailLabel1.Location = new System.Drawing.Point(12, 114);
			this.m_errorMessageDetailLabel1.Name = "m_errorMessageDetailLabel1";
			this.m_errorMessageDetailLabel1.Size = new System.Drawing.Size(372, 34);
            this.m_errorMessageDetailLabel1.TabIndex = 15;
            //
            // m_errorMessageDetailLabel2
            //
            this.m_errorMessageDetailLabel2.AutoEllipsis = true;
            this.m_errorMessageDetailLabel2.BackColor = System.Drawing.Color.Transparent;
            this.m_errorMessageDetailLabel2.Font = FontManager.Instance.GetUIFont("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_errorMessageDetailLabel2.ForeColor = System.Drawing.Color.Black;
            this.m_errorMessageDetailLabel2.Location = new System.Drawing.Point(13, 158);
            this.m_errorMessageDetailLabel2.Name = "m_errorMessageDetailLabel2";
            this.m_errorMessageDetailLabel2.Size = new System.Drawing.Size(369, 53);
			this.m_errorMessageDetailLabel2.TabIndex = 18;
            //
            // m_restartLater
            //
            this.m_restartLater.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.m_restartLater.AutoSize = true;
            this.m_restartLater.BackColor = System.Drawing.Color.LightGray;
            this.m_restartLater.BorderColor = System.Drawing.Color.DarkGray;
            this.m_restartLater.BtnState = BtnState.Normal;
            this.m_restartLater.ButtonValue = 0;
            this.m_restartLater.Cursor = Cursors.Hand;
            this.m_restartLater.DialogResult = DialogResult.OK;
            this.m_restartLater.DrawTextTitle = true;
            this.m_restartLater.FocusRectangleEnabled = true;
            this.m_restartLater.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_restartLater.ForeColor = System.Drawing.Color.Black;
            this.m_restartLater.Image = null;
            this.m_restartLater.ImageBorderColor = System.Drawing.Color.DarkGray;
            this.m_restartLater.ImageBorderEnabled = false;
            this.m_restartLater.ImageDropShadow = false;
            this.m_restartLater.ImageFocused = null;
            this.m_restartLater.ImageInactive = null;
            this.m_restartLater.ImageMouseOver = null;
            this.m_restartLater.ImageNormal = null;
            this.m_restartLater.ImagePressed = null;
            this.m_restartLater.InnerBorderColor = System.Drawing.Color.DarkGray;
            this.m_restartLater.InnerBorderColor_Focus = System.Drawing.Color.DarkGray;
            this.m_restartLater.InnerBorderColor_MouseOver = System.Drawing.Color.DarkGray;
            this.m_restartLater.Location = new System.Drawing.Point(181, 236);
            this.m_restartLater.Name = "m_restartLater";
            this.m_restartLater.OffsetPressedContent = false;
            this.m_restartLater.Size = new System.Drawing.Size(99, 26);
            this.m_restartLater.StretchImage = false;
            this.m_restartLater.TabIndex = 17;
            this.m_restartLater.Tag = "Close";
            this.m_restartLater.Text = "Restart Later";
            this.m_restartLater.TextDropShadow = false;
            this.m_restartLater.UseVisualStyleBackColor = false;
            this.m_restartLater.Visible = false;
            this.m_restartLater.Click += new System.EventHandler(this.m_restartLater_Click);
			//
			// m_closeButton
			//
			this.m_closeButton.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
			this.m_closeButton.AutoSize = true;
			this.m_closeButton.BackColor = System.Drawing.Color.LightSkyBlue;
			this.m_closeButton.BorderColor = System.Drawing.Color.SteelBlue;
			this.m_closeButton.BtnState = BtnState.Normal;
			this.m_closeButton.ButtonValue = 0;
			this.m_closeButton.Cursor = Cursors.Hand;
			this.m_closeButton.DialogResult = DialogResult.OK;
			this.m_closeButton.DrawTextTitle = true;
			this.m_closeButton.FocusRectangleEnabled = true;
			this.m_closeButton.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.m_closeButton.Location = new System.Drawing.Point(310, 236);
			this.m_closeButton.Name = "m_closeButton";
			this.m_closeButton.OffsetPressedContent = false;
			this.m_closeButton.Size = new System.Drawing.Size(74, 26);
			this.m_closeButton.StretchImage = false;
			this.m_closeButton.TabIndex = 16;
			this.m_closeButton.Tag = "Close";
			this.m_closeButton.Text = "&Close";
			this.m_closeButton.TextDropShadow = false;
			this.m_closeButton.UseVisualStyleBackColor = false;
			this.m_closeButton.Click += new System.EventHandler(this.closeButton_Click);
			//
			// CustomErrorMessageBox
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(394, 271);
            this.Controls.Add(this.m_errorMessageDetailLabel2);
            this.Controls.Add(this.m_restartLater);
            this.Controls.Add(this.m_closeButton);
			this.Controls.Add(this.m_errorMessageDetailLabel1);
			this.Controls.Add(this.m_errorMessageLabel);
			this.Controls.Add(this.m_errorIconPictureBox);
			this.Controls.Add(this.m_errorBannerPict);
			this.Controls.Add(this.m_errorMessageBoxTaskBar);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = Properties.Resources.ApplicationIcon;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(400, 303);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 270);
			this.Name = "CustomErrorMessageBox";
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Installation Error";
			((System.ComponentModel.ISupportInitialize)(this.m_errorMessageBoxTaskBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_errorBannerPict)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_errorIconPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
    }
}
