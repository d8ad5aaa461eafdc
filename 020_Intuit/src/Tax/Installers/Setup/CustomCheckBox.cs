/*
 * An owner-drawn, toggleable option tile that paints a rounded frame when checked, a light divider
 * line, an image and its text, and flips its checked state on each mouse press inside it. The
 * fields m_checked and m_mouseHover are the shared state that OnPaint reads, and every mouse or
 * property change that affects them calls Invalidate so the next paint shows it. CheckStateChanged
 * is raised only from OnMouseUp, after OnMouseDown has already flipped the state. RoundRect builds
 * the rounded outline used both for the paint clip and for the window Region, which OnResize
 * rebuilds. PerformClick raises Click as an IButtonControl.
 */
namespace Intuit.Tax.Installers.Setup
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class CustomCheckBox : System.Windows.Forms.Control, IButtonControl
    {
        /// <summary>
        /// OnPaint reads this image's Width and Height for layout and draws it, so it must be set
        /// before the first paint.
        /// </summary>
        internal Image m_radioButtonImage;
        private BorderStyle m_borderStyle;
        /// <summary>
        /// Internal, so code in the same assembly can change it without a repaint or an event.
        /// </summary>
        internal bool m_checked;
        /// <summary>
        /// True only while the pointer is over the control and it was unchecked on entry, and it
        /// picks HoverTextColor over ForeColor in OnPaint.
        /// </summary>
        private bool m_mouseHover;
        /// <summary>
        /// The constructor seeds this with ForeColor, so hovering shows no change until a different
        /// color is set.
        /// </summary>
        private Color m_hoverTextColor;
        private Color m_checkedFrameColor;
        private DialogResult dialogResult;
        private bool paintFocusCue = true;

        #region  Constructor(s)

        /// <summary>
        /// Starts checked, with no image and no text.
        /// </summary>
        public CustomCheckBox()
            : this(null, null, true)
        {
        }

        public CustomCheckBox(Image image, String text, bool check)
            : base()
        {
            this.m_radioButtonImage = image;
            this.Text = text;
            this.m_checked = check;
            this.m_hoverTextColor = this.ForeColor;
            this.m_borderStyle = BorderStyle.None;
        }

        #endregion

        #region  Public Interface

        public Image RadioImage
        {
            get { return m_radioButtonImage; }
            set { m_radioButtonImage = value; }
        }

        public BorderStyle BorderStyle
        {
            get { return this.m_borderStyle; }
            set { this.m_borderStyle = value; }
        }

        /// <summary>
        /// Setting this repaints but does not raise CheckStateChanged; only a mouse release does.
        /// </summary>
        public bool Checked
        {
            get
            {
                return this.m_checked;
            }
            set
            {
                this.m_checked = value;
                this.Invalidate();
            }
        }

        public Color HoverTextColor
        {
            get { return m_hoverTextColor; }
            set
            {
                m_hoverTextColor = value;
                Invalidate();
            }
        }

        public Color CheckedFrameColor
        {
            get { return this.m_checkedFrameColor; }
            // The setter does not invalidate, so a new color appears on the next paint for another
            // reason.
            set { this.m_checkedFrameColor = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Does the same as the Checked setter, again without raising CheckStateChanged.
        /// </summary>
        public void Toggle(bool check)
        {
            this.m_checked = check;
            this.Invalidate();
        }

        protected virtual void OnCheckStateChanged(EventArgs e)
        {
            if (this.CheckStateChanged != null)
            {
                this.CheckStateChanged(this, e);
            }
        }

        [Browsable(true)]
        [Category("Appearance")]
        [Description("The corner radius for the outer rectangle")]
        public int CornerRadius
        {
            get { return m_CornerRadius; }
            set
            {
                if (value != m_CornerRadius)
                {
                    m_CornerRadius = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// One radius for all four corners, used by the paint clip and by RefreshRegion.
        /// </summary>
        private int m_CornerRadius = 4;

        /// <summary>
        /// This only decides whether focus changes trigger a repaint; OnPaint draws the focus
        /// rectangle whenever the control is focused and enabled.
        /// </summary>
        public bool PaintFocusCue
        {
            get
            {
                return paintFocusCue;
            }
            set
            {
                if (value != paintFocusCue)
                {
                    paintFocusCue = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region  Event Implementation
        public event EventHandler CheckStateChanged;
        #endregion

        #region  Overrides

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            var r = this.ClientRectangle;
            // Insets by one pixel so the checked frame's stroke stays inside the clip; a 200x40
            // control gives r = (1, 1, 198, 38).
            r.Inflate(-1, -1);
            g.Clip = new Region(this.RoundRect(this.ClientRectangle, m_CornerRadius, m_CornerRadius, m_CornerRadius, m_CornerRadius));
            g.Clear(this.BackColor);
            if (this.Checked == true)
            {
                using (GraphicsPath p = this.RoundRect(r, m_CornerRadius, m_CornerRadius, m_CornerRadius, m_CornerRadius))
                {
                    g.DrawPath(new Pen(this.CheckedFrameColor), p);
                }
            }

            // A vertical divider at x = r.Width/2 - 4, running from 8 pixels below the top to 8
            // above the bottom; for r.Width 198 and r.Height 38 that is x 95 from y 30 to y 8.
            var p1 = new System.Drawing.Point(r.Width / 2 - 4, r.Height - 8);
            var p2 = new System.Drawing.Point(r.Width / 2 - 4, 8);
            var dotted = new Pen(Color.LightGray);
            dotted.Width = 2.0F;
            g.DrawLine(new Pen(Color.LightGray), p1, p2);
            if (dotted != null) { dotted.Dispose(); }

            Rectangle r1 = this.ClientRectangle;
            r1.Height = this.m_radioButtonImage.Height;
            r1.Width = this.m_radioButtonImage.Width;
            // Places the image left of the text start: with r.Width 198 and a 16-pixel image, X =
            // 24 - (16 + 4) = 4, and with r.Height 38 and height 16, Y = 19 - 8 = 11.
            r1.X += (r.Width / 8 - (r1.Width + r1.Width / 4));
            r1.Y += (r.Height / 2 - r1.Height / 2);
            g.DrawImage(this.m_radioButtonImage, r1, 0, 0, this.m_radioButtonImage.Width, this.m_radioButtonImage.Height,
                GraphicsUnit.Pixel);

            // Text starts one eighth of the width in, at x 1 + 24 = 25 in the example, and is
            // vertically offset by the image's height rather than the text's.
            r.X += r.Width / 8;
            var stringLocation = this.MeasureStringExtend(g, Text, Font, r.Width / 2);
            r.Y += (r.Height / 2 - r1.Height / 2);
            SolidBrush b = null;
            try
            {
                if (this.m_mouseHover)
                    b = new SolidBrush(this.HoverTextColor);
                else
                    b = new SolidBrush(this.ForeColor);
                g.DrawString(Text, Font, b, r.X, r.Y);
            }
            finally
            { if (b != null) { b.Dispose(); } }

            // The focus cue sits 6 pixels inside the client edge, inside the 1-pixel frame.
            if (this.Focused && this.Enabled)
            {
                var focusRect = this.ClientRectangle;
                focusRect.Inflate(-6, -6);
                ControlPaint.DrawFocusRectangle(g, focusRect);
            }
            // Clearing the clip before base.OnPaint lets Paint handlers draw without the rounded
            // clip.
            g.ResetClip();
            base.OnPaint(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Any mouse button pressed inside the client area flips the state.
            if (this.ClientRectangle.Contains(e.X, e.Y))
            {
                this.m_checked = !this.m_checked;
            }
            this.Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Raised on every release, so subscribers read Checked to learn the new state.
            this.OnCheckStateChanged(null);
            this.Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // A checked control gets no hover color; it keeps ForeColor.
            if (!this.m_checked)
            {
                this.m_mouseHover = true;
            }

            this.Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.m_mouseHover = false;
            this.Invalidate();
            base.OnMouseLeave(e);
        }

        #region Utils
        /// <summary>
        /// Corners run clockwise from top-left (r1, r2, r3, r4), each a Bezier whose control points
        /// lie on the sharp corner, joined by straight edges; the caller owns the returned path.
        /// </summary>
        private GraphicsPath RoundRect(RectangleF r, float r1, float r2, float r3, float r4)
        {
            var x = r.X;
            var y = r.Y;
            var w = r.Width;
            var h = r.Height;

            var path = new GraphicsPath();
            path.AddBezier(x, y + r1, x, y, x + r1, y, x + r1, y);
            path.AddLine(x + r1, y, x + w - r2, y);
            path.AddBezier(x + w - r2, y, x + w, y, x + w, y + r2, x + w, y + r2);
            path.AddLine(x + w, y + r2, x + w, y + h - r3);
            path.AddBezier(x + w, y + h - r3, x + w, y + h, x + w - r3, y + h, x + w - r3, y + h);
            path.AddLine(x + w - r3, y + h, x + r4, y + h);
            path.AddBezier(x + r4, y + h, x, y + h, x, y + h - r4, x, y + h - r4);
            path.AddLine(x, y + h - r4, x, y + r1);
            return path;
        }

        /// <summary>
        /// Estimates wrapped text height by taking the width of "X" as a fixed column width,
        /// stepping through the text a line at a time and pulling each break back to the last space
        /// in that window. Example: desWidth 99 and an "X" 9 wide give 11 columns; for 30
        /// characters with a space at index 8, the breaks land at 8+11 = 19, then 30, for 3 lines
        /// and a height of 3 times the "X" height. Empty text gives 1 line.
        /// </summary>
        public SizeF MeasureStringExtend(Graphics g, String text, Font font, int desWidth)
        {
            var sizef = g.MeasureString("X", font);
            var x = sizef.Width;
            var y = sizef.Height;
            // Math.Max keeps at least one column when desWidth is narrower than one character.
            var columnsCount = Math.Max(1, (int)(desWidth / x)); //column perline
            var lastIndexx = columnsCount;
            var lineCount = 1;
            var default3 = text.Length - 1;
            while (lastIndexx < default3)
            {
                var index = text.LastIndexOf(" ", lastIndexx, columnsCount);
                if (index > -1)
                    lastIndexx = index;
                lastIndexx += columnsCount;
                lineCount += 1;
            }
            return new SizeF(desWidth, lineCount * sizef.Height);
        }
        #endregion

        protected override void OnGotFocus(System.EventArgs e)
        {
            if (paintFocusCue)
            {
                Invalidate(); // if we are rendering focus, repaint with focus
            }
        }

        protected override void OnLostFocus(System.EventArgs e)
        {
            if (paintFocusCue)
            {
                Invalidate();// if we are rendering focus, repaint without focus
            }
        }

        #endregion

        #region  IButtonControl Implementation

        #region  ImplementsMembers

        /// <summary>
        /// Only stored; nothing in this class reads it.
        /// </summary>
        public DialogResult DialogResult
        {
            get { return dialogResult; }
            set { dialogResult = value; }
        }

        public void NotifyDefault(bool value)
        {
            this.OnNotifyDefault(value);
        }

        public virtual void OnNotifyDefault(bool value)
        {
        }

        /// <summary>
        /// Raises Click without changing Checked or raising CheckStateChanged.
        /// </summary>
        public void PerformClick()
        {
            this.OnClick(EventArgs.Empty);
        }
        #endregion

        #endregion

        /// <summary>
        /// The Region limits both drawing and hit-testing to the rounded shape; a CornerRadius
        /// change alone only repaints, and the Region follows at the next resize.
        /// </summary>
        private void RefreshRegion()
        {
            Region = new Region(RoundRect(this.ClientRectangle, this.CornerRadius, this.CornerRadius, this.CornerRadius, this.CornerRadius));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The Region depends on ClientRectangle, so it is rebuilt after the base resize has
            // set the new size.
            this.RefreshRegion();
            this.Invalidate();
        }
    }
}
