/*
 * Paints the label's text so that, when it holds exactly one '|', the part before it is drawn bold
 * and the part after follows in the regular font; other text is drawn plainly from the top-left
 * corner.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Intuit.Tax.Installers.Setup.Controllers
{
    class LabelBold : Label
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            System.Drawing.Point initialPoint = new System.Drawing.Point(0, 0);
            string[] textArray = this.Text.Split('|');
            // Only one separator yields two parts; "A|B|C" splits into three and is drawn plainly,
            // pipes included.
            if (textArray.Length == 2)
            {
                /// Split the textarray into two and Check each alone if its bold or not.
                Font iniFont = this.Font;
                Font boldFont =new Font(iniFont, FontStyle.Bold);

                Size boldSize = TextRenderer.MeasureText(textArray[0], boldFont);
                Size normalSize = TextRenderer.MeasureText(textArray[1], iniFont);

                Rectangle boldRect = new Rectangle(initialPoint, boldSize);
                // The regular part starts where the bold part ends, so a bold width of 40 puts it
                // at x=40.
                Rectangle normalRect = new Rectangle(boldRect.Right, boldRect.Top, normalSize.Width, normalSize.Height);

                TextRenderer.DrawText(e.Graphics, textArray[0], boldFont, boldRect, ForeColor);
                TextRenderer.DrawText(e.Graphics, textArray[1], iniFont, normalRect, ForeColor);
                // Returning here keeps the plain draw below from painting over the split text.
                return;
            }

            TextRenderer.DrawText(e.Graphics, Text, Font, initialPoint, ForeColor);
        }
    }
}
