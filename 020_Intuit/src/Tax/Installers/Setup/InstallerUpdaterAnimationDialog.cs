/*
 * Shows a fixed-size updater progress dialog with a banner image, a bold message label and an
 * animated loading image, centered on screen with no title-bar buttons.
 */
namespace Intuit.Tax.Installers.Setup
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class InstallerUpdaterAnimationDialog : System.Windows.Forms.Form
    {
        private IContainer components;
        private PictureBox m_errorBannerPict;
        private Label m_infoMessageLabel;
        private PictureBox m_loadingAnimation;

        public InstallerUpdaterAnimationDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The caption becomes the window title and the message replaces the label's default text.
        /// </summary>
        public InstallerUpdaterAnimationDialog(Form owner, string caption, string message, string detail)
        {
            this.InitializeComponent();
            Text = caption;
            this.m_infoMessageLabel.Text = message;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The label auto-sizes up to 340 pixels wide, so longer messages wrap.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(InstallerUpdaterAnimationDialog));
            m_errorBannerPict = new PictureBox();
            m_infoMessageLabel = new Label();
            m_loadingAnimation = new PictureBox();
            ((ISupportInitialize)m_errorBannerPict).BeginInit();
            ((ISupportInitialize)m_loadingAnimation).BeginInit();
            SuspendLayout();
            m_errorBannerPict.BackgroundImageLayout = ImageLayout.Stretch;
            m_errorBannerPict.Image = Properties.Resources.InfoBanner;
            m_errorBannerPict.Location = new System.Drawing.Point(-4, 0);
            m_errorBannerPict.Margin = new Padding(0);
            m_errorBannerPict.Name = "m_errorBannerPict";
            m_errorBannerPict.Size = new System.Drawing.Size(473, 50);
            m_errorBannerPict.SizeMode = PictureBoxSizeMode.StretchImage;
            m_errorBannerPict.TabIndex = 12;
            m_errorBannerPict.TabStop = false;
            m_infoMessageLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            m_infoMessageLabel.AutoEllipsis = true;
            m_infoMessageLabel.AutoSize = true;
            m_infoMessageLabel.BackColor = Color.Transparent;
            m_infoMessageLabel.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            m_infoMessageLabel.ForeColor = Color.Black;
            m_infoMessageLabel.Location = new System.Drawing.Point(82, 86);
            m_infoMessageLabel.MaximumSize = new System.Drawing.Size(340, 0);
            m_infoMessageLabel.Name = "m_infoMessageLabel";
            m_infoMessageLabel.Size = new System.Drawing.Size(226, 16);
            m_infoMessageLabel.TabIndex = 14;
            m_infoMessageLabel.Text = "Applying Updates to the Installer...";
            m_loadingAnimation.BackColor = Color.Transparent;
            m_loadingAnimation.Image = Properties.Resources.LoadingAnimation;
            m_loadingAnimation.Location = new System.Drawing.Point(327, 70);
            m_loadingAnimation.Name = "m_loadingAnimation";
            m_loadingAnimation.Size = new System.Drawing.Size(50, 50);
            m_loadingAnimation.TabIndex = 8;
            m_loadingAnimation.TabStop = false;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            BackColor = Color.White;
            ClientSize = new System.Drawing.Size(467, 152);
            ControlBox = false;
            Controls.Add(m_infoMessageLabel);
            Controls.Add(m_errorBannerPict);
            Controls.Add(m_loadingAnimation);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = Properties.Resources.ApplicationIcon;
            Name = "InstallerUpdaterAnimationDialog";
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "BravoTor 2018 Updater";
            ((ISupportInitialize)m_errorBannerPict).EndInit();
            ((ISupportInitialize)m_loadingAnimation).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
