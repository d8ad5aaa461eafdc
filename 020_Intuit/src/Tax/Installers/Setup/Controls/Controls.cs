/*
 * Custom WinForms controls for the installer's screens, each painting or printing itself.
 * BitmapButton's mouse overrides keep BtnState current, and OnPaint reads that state together with
 * Enabled and Focused to pick an image and an inner frame colour, then draws the background,
 * image, two frames, text and focus cue in that order. HBProgressBar clamps Value and MaxValue in
 * their setters, so its OnPaint can divide by MaxValue without checks. TransparentLabel only adds
 * a transparent-capable back colour. PrintableRichTextBox prints one page of its plain text per
 * call and returns where the next page should begin.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// The state a BitmapButton draws.
    /// </summary>
    public enum BtnState
    {
        Inactive,
        Normal,
        MouseOver,
        Pushed
    }

    /// <summary>
    /// A button drawn from one image a state, with a border and its text on top.
    /// </summary>
    public class BitmapButton : Button
    {
        public BitmapButton()
        {
            BorderColor = Color.DarkGray;
            BtnState = BtnState.Normal;
            DrawTextTitle = true;
        }

        public Color BorderColor { get; set; }

        public BtnState BtnState { get; set; }

        public int ButtonValue { get; set; }

        public bool DrawTextTitle { get; set; }

        public bool FocusRectangleEnabled { get; set; }

        public Color ImageBorderColor { get; set; }

        public bool ImageBorderEnabled { get; set; }

        public bool ImageDropShadow { get; set; }

        public Image ImageFocused { get; set; }

        public Image ImageInactive { get; set; }

        public Image ImageMouseOver { get; set; }

        public Image ImageNormal { get; set; }

        public Image ImagePressed { get; set; }

        /// <summary>
        /// Only OnPaint reads this. It uses InnerBorderColor_MouseOver while hovered, then
        /// InnerBorderColor_Focus while focused, and otherwise this value. Any of the three left as
        /// Color.Empty falls back to BorderColor.
        /// </summary>
        public Color InnerBorderColor { get; set; }

        public Color InnerBorderColor_Focus { get; set; }

        public Color InnerBorderColor_MouseOver { get; set; }

        /// <summary>
        /// When true, the image and the text move 1 pixel right and down while the button is
        /// pushed.
        /// </summary>
        public bool OffsetPressedContent { get; set; }

        /// <summary>
        /// When true, the image is drawn over the whole framed area; when false, it is centred at
        /// its own size.
        /// </summary>
        public bool StretchImage { get; set; }

        public bool TextDropShadow { get; set; }

        protected override void OnMouseEnter(EventArgs e)
        {
            BtnState = BtnState.MouseOver;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            BtnState = BtnState.Normal;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            BtnState = BtnState.Pushed;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A release inside the button leaves it hovered; a release outside the client area
            // returns it to Normal.
            BtnState = ClientRectangle.Contains(e.Location) ? BtnState.MouseOver : BtnState.Normal;
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The checks run in priority order: disabled, pushed, hovered, focused, normal. For
            // example, an enabled, focused button under the mouse gets ImageMouseOver.
            Image image = !Enabled ? ImageInactive
                : BtnState == BtnState.Pushed ? ImagePressed
                : BtnState == BtnState.MouseOver ? ImageMouseOver
                : Focused ? ImageFocused : ImageNormal;
            // An unset state image falls back to ImageNormal and then to Button.Image. If all of
            // them are null, no image is drawn.
            image = image ?? ImageNormal ?? Image;
            // The rectangle is one pixel short on each side because DrawRectangle draws width + 1
            // pixels. For a 100×30 button it is 0,0,99,29, so the outline lands on pixels 0 to 99
            // and stays inside the control.
            Rectangle bounds = new Rectangle(0, 0, Width - 1, Height - 1);
            int offset = OffsetPressedContent && BtnState == BtnState.Pushed ? 1 : 0;
            using (Brush back = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(back, ClientRectangle);
            }
            if (image != null)
            {
                // The image is centred with integer halves. A 64-pixel image in a 100-pixel button
                // starts at x = 18. An image larger than the button gets a negative start and is
                // clipped equally on both sides.
                Rectangle target = StretchImage ? bounds : new Rectangle((Width - image.Width) / 2, (Height - image.Height) / 2, image.Width, image.Height);
                target.Offset(offset, offset);
                e.Graphics.DrawImage(image, target);
            }
            Color inner = BtnState == BtnState.MouseOver ? InnerBorderColor_MouseOver : Focused ? InnerBorderColor_Focus : InnerBorderColor;
            using (Pen outer = new Pen(BorderColor), innerPen = new Pen(inner.IsEmpty ? BorderColor : inner))
            {
                e.Graphics.DrawRectangle(outer, bounds);
                // The inner frame sits one pixel inside the outer one.
                e.Graphics.DrawRectangle(innerPen, Rectangle.Inflate(bounds, -1, -1));
            }
            if (DrawTextTitle && !string.IsNullOrEmpty(Text))
            {
                Rectangle text = bounds;
                text.Offset(offset, offset);
                // Text wraps and is centred in the framed area. It is drawn in the system gray
                // text colour while the button is disabled.
                TextRenderer.DrawText(e.Graphics, Text, Font, text, Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
            // The focus cue needs all three conditions, including the system currently showing
            // keyboard cues. It is inset 3 pixels so it clears both frames.
            if (FocusRectangleEnabled && Focused && ShowFocusCues)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(bounds, -3, -3));
            }
        }
    }

    /// <summary>
    /// A flat progress bar from 0 to MaxValue that may stand on a transparent background.
    /// </summary>
    public class HBProgressBar : Control
    {
        private int mValue;
        private int mMaxValue = 100;

        public HBProgressBar()
        {
            // Double buffering with full user painting keeps redraws from flickering, and
            // ResizeRedraw repaints when the size changes. The fill comes from BackgroundColor
            // rather than BackColor.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            BackgroundColor = Color.White;
            StartColor = Color.SteelBlue;
        }

        public Color BackgroundColor { get; set; }

        public Color StartColor { get; set; }

        public bool ShowProgressText { get; set; }

        public int MaxValue
        {
            get { return mMaxValue; }
            // The floor of 1 keeps the divisions in OnPaint from ever dividing by zero.
            set { mMaxValue = Math.Max(1, value); Invalidate(); }
        }

        public int Value
        {
            get { return mValue; }
            // Value is clamped to 0..MaxValue. With MaxValue 100, setting 150 stores 100 and
            // setting -5 stores 0.
            set { mValue = Math.Max(0, Math.Min(value, mMaxValue)); Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle bounds = new Rectangle(0, 0, Width - 1, Height - 1);
            using (Brush back = new SolidBrush(BackgroundColor), bar = new SolidBrush(StartColor))
            {
                e.Graphics.FillRectangle(back, bounds);
                // The filled width is Width × Value / MaxValue, computed in long so the product
                // cannot overflow int. For example, Width 300, Value 25 and MaxValue 200 give 37,
                // since 37.5 is truncated.
                e.Graphics.FillRectangle(bar, 0, 0, (int)((long)Width * mValue / mMaxValue), Height);
            }
            e.Graphics.DrawRectangle(Pens.Gray, bounds);
            if (ShowProgressText)
            {
                // The percentage uses integer division and rounds down: 25 of 200 shows "12%".
                TextRenderer.DrawText(e.Graphics, (mValue * 100 / mMaxValue) + "%", Font, bounds, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }

    /// <summary>
    /// A label whose background is drawn in TransparentBackColor (Transparent lets the parent show).
    /// </summary>
    public class TransparentLabel : Label
    {
        public TransparentLabel()
        {
            // This lets BackColor, which TransparentBackColor simply forwards to, be
            // Color.Transparent.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public Color TransparentBackColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }
    }

    /// <summary>
    /// A rich text box that prints its text page by page.
    /// </summary>
    public class PrintableRichTextBox : RichTextBox
    {
        /// <summary>
        /// Prints the characters from start up to end that fit the page's margins and returns the
        /// index of the first one left for the next page.
        /// </summary>
        public int Print(int start, int end, PrintPageEventArgs e)
        {
            // The call needs 0 ≤ start ≤ end ≤ Text.Length, or Substring throws. Only the plain
            // Text is printed, in black and in the box's Font, so rich formatting is not kept.
            string text = Text.Substring(start, end - start);
            int fitted, lines;
            using (StringFormat format = new StringFormat(StringFormatFlags.LineLimit))
            {
                // With LineLimit, MeasureString counts in fitted only the characters on whole
                // lines that fit inside the margins, and DrawString then draws exactly those.
                e.Graphics.MeasureString(text, Font, e.MarginBounds.Size, format, out fitted, out lines);
                e.Graphics.DrawString(text.Substring(0, fitted), Font, Brushes.Black, e.MarginBounds, format);
            }
            // Returning start + fitted lets the next page begin where this one stopped. For
            // example, start 0 with 1,800 characters fitted gives 1800.
            return start + fitted;
        }
    }
}
