/*
 * A table layout panel with double buffering switched on when constructed.
 */
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    public class DoubleBufferedTableLayoutPanel : TableLayoutPanel
    {
        public DoubleBufferedTableLayoutPanel()
        {
            this.DoubleBuffered = true;
        }
    }
}
