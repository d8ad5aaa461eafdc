/*
 * Provides a base form whose own exit button replaces the system control box, for derived windows
 * to build on. Derived classes attach their drag-area controls to the three mouse handlers.
 * Mouse-down stores the cursor offset inside the control, mouse-move repositions the form while
 * the button is held, and mouse-up ends the drag. The exit button closes the form through
 * formClose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    public class CustomTitleBarWindow : Form
    {
        /// <summary>
        /// True between a mouse-down and a mouse-up on the drag area, and it gates movement in
        /// formDragAreaMouseMove.
        /// </summary>
        private bool m_mouse_is_down;
        /// <summary>
        /// Cursor offset inside the pressed control, in that control's own coordinates.
        /// </summary>
        private Point m_mouse_pos;

        #region SupportClasses
        private System.ComponentModel.IContainer components;
        protected FormControlBoxButton m_exitButton;
        #endregion

        public CustomTitleBarWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Searches direct children only, in collection order, and returns the first whose Tag is a
        /// string equal to tagname, or null. Tags that are not strings are skipped, and a null
        /// tagname never matches.
        /// </summary>
        public Control getControlWithTag(string tagname)
        {
            Control.ControlCollection cc = this.Controls;

            // With no children, Count - 1 is -1, so the loop body never runs.
            for (int i = 0; i <= checked(cc.Count - 1); i = checked(i + 1))
            {
                string tag = cc[i].Tag as string;

                if (tag != null && tag == tagname)
                {
                    return cc[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first direct child with that TabIndex, or null; if tab indices repeat, the
        /// earliest child in the collection wins.
        /// </summary>
        public Control getControlWithTabIndex(int idx)
        {
            foreach (Control c in Controls)
            {
                if (c.TabIndex == idx)
                { return c; }
            }

            return null;
        }

        public void enableFormCloseButton(bool enable)
        {
            m_exitButton.Enabled = enable;
        }

        #region EventHandlers
        protected virtual void formClose(object sender, EventArgs e)
        {
            Close();
        }

        protected virtual void formDragAreaMouseDown(object sender, MouseEventArgs e)
        {
            m_mouse_pos.X = e.X;
            m_mouse_pos.Y = e.Y;
            m_mouse_is_down = true;
        }

        protected virtual void formDragAreaMouseMove(object sender, MouseEventArgs e)
        {
            if (m_mouse_is_down)
            {
                // New location = screen cursor minus stored offset. Example: press at (10, 5) in a
                // title bar at the form's top-left, then move to screen (300, 200), and the form
                // moves to (290, 195). The grab point stays under the cursor only when the drag
                // control's origin matches the form's.
                Point p = Control.MousePosition;

                p.X = checked(p.X - m_mouse_pos.X);
                p.Y = checked(p.Y - m_mouse_pos.Y);

                Location = p;
            }
        }

        protected virtual void formDragAreaMouseUp(object sender, MouseEventArgs e)
        {
            m_mouse_is_down = false;
        }

        protected virtual void formMinimize(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomTitleBarWindow));
            this.m_exitButton = new Intuit.Tax.Installers.Setup.FormControlBoxButton();
            this.SuspendLayout();
            // 
            // m_exitButton
            // 
            this.m_exitButton.BackColor = System.Drawing.Color.Transparent;
            this.m_exitButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.m_exitButton.BorderColor = System.Drawing.Color.Transparent;
            this.m_exitButton.BtnState = Intuit.Tax.Installers.Setup.BtnState.Normal;
            this.m_exitButton.ButtonValue = 0;
            this.m_exitButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_exitButton.DrawTextTitle = false;
            this.m_exitButton.FlatAppearance.BorderSize = 0;
            this.m_exitButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_exitButton.FocusRectangleEnabled = false;
            this.m_exitButton.Image = null;
            this.m_exitButton.ImageBorderColor = System.Drawing.Color.Transparent;
            this.m_exitButton.ImageBorderEnabled = false;
            this.m_exitButton.ImageDropShadow = false;
            this.m_exitButton.ImageFocused = null;
            this.m_exitButton.ImageInactive = null;
            this.m_exitButton.ImageMouseOver = global::Intuit.Tax.Installers.Setup.Properties.Resources.ExitButtonDown;
            this.m_exitButton.ImageNormal = global::Intuit.Tax.Installers.Setup.Properties.Resources.ExitButtonUp;
            this.m_exitButton.ImagePressed = global::Intuit.Tax.Installers.Setup.Properties.Resources.ExitButtonUp;
            this.m_exitButton.InnerBorderColor = System.Drawing.Color.Transparent;
            this.m_exitButton.InnerBorderColor_Focus = System.Drawing.Color.Transparent;
            this.m_exitButton.InnerBorderColor_MouseOver = System.Drawing.Color.Transparent;
            this.m_exitButton.Location = new System.Drawing.Point(305, 1);
            this.m_exitButton.Margin = new System.Windows.Forms.Padding(0);
            this.m_exitButton.Name = "m_exitButton";
            this.m_exitButton.OffsetPressedContent = false;
            this.m_exitButton.Size = new System.Drawing.Size(31, 18);
            this.m_exitButton.StretchImage = true;
            this.m_exitButton.TabIndex = 2;
            this.m_exitButton.TextDropShadow = false;
            this.m_exitButton.UseVisualStyleBackColor = false;
            this.m_exitButton.Click += new System.EventHandler(this.formClose);
            // 
            // CustomTitleBarWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(339, 364);
            this.ControlBox = false;
            this.Controls.Add(this.m_exitButton);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.Icon = global::Intuit.Tax.Installers.Setup.Properties.Resources.ApplicationIcon;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomTitleBarWindow";
            this.ResumeLayout(false);
        }

        #endregion
    }

}
