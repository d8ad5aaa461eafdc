/*
 * Shows a transparent, borderless, taskbar-less form that BaseDialog opens modally to hold the
 * calling thread until the second-process dialog ends, then closes from OnDialogClosed. The reason
 * the form closes becomes the DialogResult that ShowDialog hands back. Its window procedure logs
 * session-end messages while letting logoff and shutdown go ahead.
 */
namespace Intuit.Jalrato.Esd.WinClient.Api.Updates {
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Reflection;
  using System.ComponentModel;
  using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
  
  /// <summary>
  /// An invisible form used to simulate a synchronous (blocking) dialog box.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class InvisibleForm : Form 
  {
    #region Private variables ...

    /// <summary>
    /// Hold a reference to the logger.
    /// </summary>
    private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodInfo.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

    #endregion Private variables ...

    #region Private constants ...

    private const int WM_QUERYENDSESSION = 0x0011;
    private const int WM_ENDSESSION = 0x0016;

    private const int ENDSESSION_CLOSEAPP = 0x00000001;
  
    #endregion Private constants ...

    /// <summary>
    /// Initalizes a new instance of this class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public InvisibleForm() {
      // InitializeComponent hooks up the Load and FormClosing handlers, so both run for every
      // instance.
      InitializeComponent();
    }

    private void InvisibleForm_Load(object sender, EventArgs e) {
      // Places the form just above the screen top: with the 32x32 client size and no border,
      // Size.Height is 32, so the top-left corner lands at (0, -32).
      this.DesktopLocation = new Point(0, -Size.Height);
    }

    private void InvisibleForm_FormClosing(object sender, FormClosingEventArgs e) {
      // This value is what blockerForm.ShowDialog returns to ExecuteAssemblyInSecondProcess:
      // UserClosing gives OK, and any other reason, such as Windows shutting down, gives Abort.
      if (e.CloseReason == CloseReason.UserClosing) {
        DialogResult = DialogResult.OK;
      } else {
        DialogResult = DialogResult.Abort;
      }
    }

    #region Other overrides ...

    protected override void WndProc(ref Message m)
    {
        if (m.Msg == WM_QUERYENDSESSION)
        {
            mLog.Debug("Received: WM_QUERYENDSESSION (0x0011) window message");

            
            // A nonzero result agrees to end the session, and returning here skips the base
            // handling of the query.
            m.Result = new IntPtr(1);
                     
            return;
        }
        
        //
        // If we get this, it means that the user logoff or the shutdown the OS...
        // 
        if (m.Msg == WM_ENDSESSION)
        {
            mLog.Debug("Received: WM_ENDSESSION (0x0016) window message");

            // The flags are only logged; nothing else depends on them.
            if ((m.LParam.ToInt32() & ENDSESSION_CLOSEAPP) == ENDSESSION_CLOSEAPP) { 
              mLog.Debug("with 'LParam' containing 'ENDSESSION_CLOSEAPP' flag");
            }

            if (m.WParam.ToInt32() == 1) {
              mLog.Debug("Session is ending");
            }


            // Pass it on...
            base.WndProc(ref m);

            return;
        }

        // pass along all other messages
        base.WndProc(ref m);
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
          components.Dispose();
        }
        base.Dispose(disposing);
    }
  
    #endregion Other overrides

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent() {
      this.SuspendLayout();
      // 
      // InvisibleForm
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.White;
      this.ClientSize = new System.Drawing.Size(32, 32);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "InvisibleForm";
      this.Opacity = 0D;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "InvisibleForm";
      this.TransparencyKey = System.Drawing.Color.White;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InvisibleForm_FormClosing);
      this.Load += new System.EventHandler(this.InvisibleForm_Load);
      this.ResumeLayout(false);
    }

    #endregion Windows Form Designer generated code
  }
}
