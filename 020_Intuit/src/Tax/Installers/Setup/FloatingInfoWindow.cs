/*
 * Shows a small borderless owned window with a draggable title-bar image and a read-only rich-text
 * area. The constructor builds the controls, sets the owner when one is given, and routes
 * title-bar mouse events to the drag handlers in CustomTitleBarWindow. Callers fill the text area
 * with an RTF file or with plain text through the two setters. Each setter logs any failure
 * instead of throwing, then centres the window on its owner, or on the screen when there is no
 * owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    public class FloatingInfoWindow : CustomTitleBarWindow
    {
        public FloatingInfoWindow(Form owner)
        {
            InitializeComponent();

            if (owner != null)
            { Owner = owner; }

            // Dragging lines up because the title bar sits at (0, 0) of a borderless form, so its
            // mouse coordinates equal the form's.
            m_titleBar.MouseUp += formDragAreaMouseUp;
            m_titleBar.MouseDown += formDragAreaMouseDown;
            m_titleBar.MouseMove += formDragAreaMouseMove;
        }

        public FloatingInfoWindow() : this(null) {}

        #region Public Methods
		public void SetTitleAndContent(string title, string path)
		{
            Text = title;

            // A missing or unreadable file is logged, and the window is still titled and centred.
            try
            {
                m_infoWindowContent.LoadFile(path, RichTextBoxStreamType.RichText);
            }
            catch (Exception ex)
            {
                ApplicationUtils.WriteLiteLog(String.Format("Failed to file {0}: {1}", path, ex));
            }

            // Uses the owner set in the constructor, so a window built without one is centred on
            // the screen.
            if (Owner != null)
            { CenterToParent(); }
            else
            { CenterToScreen(); }
        }

        public void SetTitleAndContentText(string title, string text)
        {
            Text = title;

            // Plain text replaces any earlier RTF content, and a failure is logged with the text
            // itself in the message.
            try
            {
                m_infoWindowContent.Text = text;
            }
            catch (Exception ex)
            {
                ApplicationUtils.WriteLiteLog(String.Format("Failed to file {0} : {1}", text, ex));
            }

            if (Owner != null)
            { CenterToParent(); }
            else
            { CenterToScreen(); }
        }
        #endregion
        #region SupportClasses
        private System.ComponentModel.IContainer components = null;
        private PictureBox m_titleBar;
        private PrintableRichTextBox m_infoWindowContent;
        private PictureBox m_backPictureArea;
        #endregion

        #region Component Designer generated code
        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.m_titleBar = new System.Windows.Forms.PictureBox();
            this.m_infoWindowContent = new PrintableRichTextBox();
            this.m_backPictureArea = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_titleBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_backPictureArea)).BeginInit();
            this.SuspendLayout();
            // 
            // m_exitButton
            // 
            this.m_exitButton.FlatAppearance.BorderSize = 0;
            this.m_exitButton.Location = new System.Drawing.Point(182, 5);
            // 
            // m_titleBar
            // 
            this.m_titleBar.BackColor = System.Drawing.Color.Gray;
            this.m_titleBar.BackgroundImage = global::Intuit.Tax.Installers.Setup.Properties.Resources.FloatingWindowTitleBar;
            this.m_titleBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_titleBar.Location = new System.Drawing.Point(0, 0);
            this.m_titleBar.Name = "m_titleBar";
            this.m_titleBar.Size = new System.Drawing.Size(209, 24);
            this.m_titleBar.TabIndex = 3;
            this.m_titleBar.TabStop = false;
            // 
            // m_infoWindowContent
            // 
            this.m_infoWindowContent.BackColor = System.Drawing.Color.White;
            this.m_infoWindowContent.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_infoWindowContent.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.m_infoWindowContent.Location = new System.Drawing.Point(8, 32);
            this.m_infoWindowContent.Name = "m_infoWindowContent";
            this.m_infoWindowContent.ReadOnly = true;
            this.m_infoWindowContent.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.m_infoWindowContent.Size = new System.Drawing.Size(194, 244);
            this.m_infoWindowContent.TabIndex = 5;
            this.m_infoWindowContent.Text = "";
            // 
            // m_backPictureArea
            // 
            this.m_backPictureArea.BackColor = System.Drawing.Color.White;
            this.m_backPictureArea.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_backPictureArea.Location = new System.Drawing.Point(1, 23);
            this.m_backPictureArea.Name = "m_backPictureArea";
            this.m_backPictureArea.Size = new System.Drawing.Size(208, 262);
            this.m_backPictureArea.TabIndex = 6;
            this.m_backPictureArea.TabStop = false;
            // 
            // FloatingInfoWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gray;
            this.ClientSize = new System.Drawing.Size(210, 287);
            this.Controls.Add(this.m_titleBar);
            this.Controls.Add(this.m_infoWindowContent);
            this.Controls.Add(this.m_backPictureArea);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FloatingInfoWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TransparencyKey = System.Drawing.Color.Gray;
            this.Controls.SetChildIndex(this.m_backPictureArea, 0);
            this.Controls.SetChildIndex(this.m_infoWindowContent, 0);
            this.Controls.SetChildIndex(this.m_titleBar, 0);
            this.Controls.SetChildIndex(this.m_exitButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_titleBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_backPictureArea)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
