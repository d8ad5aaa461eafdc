/*
 * Shows a confirmation screen asking whether to leave the installer, with Yes and No buttons in
 * place of the usual navigation buttons. Yes sets Owner.ForceClose to true and then runs the base
 * exit handling. No sets it to false and then runs the base Back handling. ForceClose is also set
 * to true whenever the screen gains a parent. When added to a form, the screen shows the parent
 * window's tick count label and logo icon if controls with those tags exist.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
	/// <summary>
	/// Summary description for ExitScreen.
	/// </summary>
	public class ExitScreen : InstallerScreen
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private TransparentLabel m_exitMessageLabel;
		protected BitmapButton m_exitButton;
		protected BitmapButton m_dontExitButton;
		private PictureBox m_warningIconPictureBox;
		private Label m_exitWarningDescriptionLabel;

		public ExitScreen(IInstallerScreenOwner owner, string name, string prev, string next) : base(owner, name, prev, next)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Hide Client navigation buttons.
			showControlWithTag(m_buttonAreaBackground, "Next", false);
			showControlWithTag(m_buttonAreaBackground, "Back", false);
			showControlWithTag(m_buttonAreaBackground, "Help", false);
			// Hide Exit button.
			showControlWithTag(m_buttonAreaBackground, "Cancel", false);
			m_defaultControl = m_exitButton;
		}

		/// <summary>
		/// Handle a click on the Exit button from this screen.
		/// Causes the Installer form to close without asking again.
		/// </summary>
		protected override void exitButton_Click(object sender, EventArgs e)
		{
			// Order matters here: the flag is set first, so it is already in place when the base
			// exit handling runs.
			Owner.ForceClose = true;
			base.exitButton_Click (sender, e);
		}

		/// <summary>
		/// Handle the user not wanting to exit the installer.
		/// </summary>
		private void dontExitButton_Click(object sender, EventArgs e)
		{
			// Clearing the flag means a later close attempt is not forced just because this screen
			// was shown.
			Owner.ForceClose = false;
			base.backButton_Click (sender, e);
		}

		/// <summary>
		/// Parent of screen has changed - allow the installer to close.
		/// </summary>
		private void exitScreenParent_Changed(object sender, EventArgs e)
		{
			// Don't close the Form if the ExitScreen was added and removed quickly. 
			if (this.Parent != null )
			{
				// ParentChanged also fires when the screen is removed; Parent is then null, and
				// the flag keeps whatever value it had.
				Owner.ForceClose = true;
			}
		}

		#region Display Control - activate or deactivate controls that should and should not appear
		/// <summary>
		/// Make the controls visible that should be
		/// </summary>
		/// <param name="owner">Form this screen was added to</param>
		public override void screenAddedToForm(Form owner)
		{
			base.screenAddedToForm (owner);

			// Get "Tick Count Text Label"
			Control tick = Owner.ParentWindow.getControlWithTag("Tick Count Text Label");
			// The parent window may lack either tagged control, so a missing tag is skipped
			// instead of throwing.
			if (tick != null)
			{
				tick.Visible = true;
			}

			// Get "TurboTax Logo Icon"
			Control tix = Owner.ParentWindow.getControlWithTag("TurboTax Logo Icon");
			if (tix != null)
			{
				tix.Visible = true;
			}
		}
		#endregion
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose, while the base cleanup below
			// runs in both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_exitMessageLabel = new Intuit.Tax.Installers.Setup.TransparentLabel();
			this.m_exitButton = new Intuit.Tax.Installers.Setup.BitmapButton();
			this.m_dontExitButton = new Intuit.Tax.Installers.Setup.BitmapButton();
			this.m_warningIconPictureBox = new System.Windows.Forms.PictureBox();
			this.m_exitWarningDescriptionLabel = new System.Windows.Forms.Label();
			this.m_buttonAreaBackground.SuspendLayout();
			this.m_screenContentPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_warningIconPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// m_buttonAreaBackground
			// 
			this.m_buttonAreaBackground.Controls.Add(this.m_dontExitButton);
			this.m_buttonAreaBackground.Controls.Add(this.m_exitButton);
			this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_exitButton, 0);
			this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_defaultControl, 0);
			this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_backButton, 0);
			this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_cancelButton, 0);
			this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_dontExitButton, 0);
			// 
			// m_screenContentPanel
			// 
			this.m_screenContentPanel.Controls.Add(this.m_exitWarningDescriptionLabel);
			this.m_screenContentPanel.Controls.Add(this.m_exitMessageLabel);
			this.m_screenContentPanel.Controls.Add(this.m_warningIconPictureBox);
			// 
			// m_exitMessageLabel
			// 
			this.m_exitMessageLabel.AutoSize = true;
			this.m_exitMessageLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_exitMessageLabel.Font = FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_exitMessageLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(57)))), ((int)(((byte)(166)))));
			this.m_exitMessageLabel.Location = new System.Drawing.Point(145, 66);
			this.m_exitMessageLabel.MaximumSize = new System.Drawing.Size(600, 0);
			this.m_exitMessageLabel.Name = "m_exitMessageLabel";
			this.m_exitMessageLabel.Size = new System.Drawing.Size(423, 25);
			this.m_exitMessageLabel.TabIndex = 3;
			this.m_exitMessageLabel.Text = "Are you sure you want to exit the program?";
			this.m_exitMessageLabel.TransparentBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(253)))));
			// 
			// m_exitButton
			// 
			this.m_exitButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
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
			this.m_exitButton.TabIndex = 10;
			this.m_exitButton.Tag = "Yes";
			this.m_exitButton.Text = "&Yes";
			this.m_exitButton.TextDropShadow = false;
			this.m_exitButton.UseVisualStyleBackColor = false;
			this.m_exitButton.Click += new System.EventHandler(this.exitButton_Click);
			// 
			// m_dontExitButton
			// 
			this.m_dontExitButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
			this.m_dontExitButton.AutoSize = true;
			this.m_dontExitButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_dontExitButton.BackColor = System.Drawing.Color.LightGray;
			this.m_dontExitButton.BorderColor = System.Drawing.Color.DarkGray;
			this.m_dontExitButton.BtnState = Intuit.Tax.Installers.Setup.BtnState.Normal;
			this.m_dontExitButton.ButtonValue = 0;
			this.m_dontExitButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_dontExitButton.DrawTextTitle = true;
			this.m_dontExitButton.FocusRectangleEnabled = true;
			this.m_dontExitButton.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_dontExitButton.ForeColor = System.Drawing.Color.Black;
			this.m_dontExitButton.Image = null;
			this.m_dontExitButton.ImageBorderColor = System.Drawing.Color.DarkGray;
			this.m_dontExitButton.ImageBorderEnabled = false;
			this.m_dontExitButton.ImageDropShadow = false;
			this.m_dontExitButton.ImageFocused = null;
			this.m_dontExitButton.ImageInactive = null;
			this.m_dontExitButton.ImageMouseOver = null;
			this.m_dontExitButton.ImageNormal = null;
			this.m_dontExitButton.ImagePressed = null;
			this.m_dontExitButton.InnerBorderColor = System.Drawing.Color.DarkGray;
			this.m_dontExitButton.InnerBorderColor_Focus = System.Drawing.Color.DarkGray;
			this.m_dontExitButton.InnerBorderColor_MouseOver = System.Drawing.Color.DarkGray;
			this.m_dontExitButton.Location = new System.Drawing.Point(505, 18);
			this.m_dontExitButton.MinimumSize = new System.Drawing.Size(74, 29);
			this.m_dontExitButton.Name = "m_dontExitButton";
			this.m_dontExitButton.OffsetPressedContent = false;
			this.m_dontExitButton.Size = new System.Drawing.Size(74, 29);
			this.m_dontExitButton.StretchImage = false;
			this.m_dontExitButton.TabIndex = 11;
			this.m_dontExitButton.Tag = "No";
			this.m_dontExitButton.Text = "&No";
			this.m_dontExitButton.TextDropShadow = false;
			this.m_dontExitButton.UseVisualStyleBackColor = false;
			this.m_dontExitButton.Click += new System.EventHandler(this.dontExitButton_Click);
			// 
			// m_warningIconPictureBox
			// 
			this.m_warningIconPictureBox.BackColor = System.Drawing.Color.White;
			this.m_warningIconPictureBox.BackgroundImage = global::Intuit.Tax.Installers.Setup.Properties.Resources.WarningIcon;
			this.m_warningIconPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.m_warningIconPictureBox.Location = new System.Drawing.Point(82, 61);
			this.m_warningIconPictureBox.Name = "m_warningIconPictureBox";
			this.m_warningIconPictureBox.Size = new System.Drawing.Size(36, 36);
			this.m_warningIconPictureBox.TabIndex = 0;
			this.m_warningIconPictureBox.TabStop = false;
			// 
			// m_exitWarningDescriptionLabel
			// 
			this.m_exitWarningDescriptionLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.m_exitWarningDescriptionLabel.AutoSize = true;
			this.m_exitWarningDescriptionLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_exitWarningDescriptionLabel.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.m_exitWarningDescriptionLabel.Font = FontManager.Instance.GetUIFont("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_exitWarningDescriptionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(67)))), ((int)(((byte)(67)))));
			this.m_exitWarningDescriptionLabel.Location = new System.Drawing.Point(146, 105);
			this.m_exitWarningDescriptionLabel.MaximumSize = new System.Drawing.Size(513, 0);
			this.m_exitWarningDescriptionLabel.MinimumSize = new System.Drawing.Size(513, 0);
			this.m_exitWarningDescriptionLabel.Name = "m_exitWarningDescriptionLabel";
			this.m_exitWarningDescriptionLabel.Size = new System.Drawing.Size(513, 30);
			this.m_exitWarningDescriptionLabel.TabIndex = 5;
			this.m_exitWarningDescriptionLabel.Text = "Your system has not been modified. To install this program at a later time,\r\nplea" +
    "se run the setup again.";
			// 
			// ExitScreen
			// 
			this.Name = "ExitScreen";
			this.ParentChanged += new System.EventHandler(this.exitScreenParent_Changed);
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.m_buttonAreaBackground.ResumeLayout(false);
			this.m_buttonAreaBackground.PerformLayout();
			this.m_screenContentPanel.ResumeLayout(false);
			this.m_screenContentPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_warningIconPictureBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
