using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.UX;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// The base of the update forms: the caller's application name in the title, a message, the
    /// form's own content and a row of buttons. Plain Windows Forms controls.
    /// </summary>
    public class BaseForm : Form
    {
        /// <summary>
        /// The forms shown and not yet closed; CloseReentrantForms closes them.
        /// </summary>
        private static readonly List<BaseForm> sOpenForms = new List<BaseForm>();

        private readonly Label mMessage = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 60, Padding = new Padding(8) };
        private readonly FlowLayoutPanel mButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40, Padding = new Padding(4) };

        public BaseForm()
        {
            Size = new Size(520, 360);
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            Controls.Add(mButtons);
            Controls.Add(mMessage);
        }

        /// <summary>
        /// True on a second pass after a failed install.
        /// </summary>
        public bool FallbackMode { get; set; }

        /// <summary>
        /// The dialog data last applied.
        /// </summary>
        protected UXDialogData DialogData { get; private set; }

        protected string Message
        {
            get { return mMessage.Text; }
            set { mMessage.Text = value; }
        }

        /// <summary>
        /// Takes the caller's application name and settings.
        /// </summary>
        public virtual void ApplySkin(UXDialogData dialogData)
        {
            DialogData = dialogData;
            Text = dialogData.DisplayName + " - " + Caption;
        }

        /// <summary>
        /// The form's name in the title bar.
        /// </summary>
        protected virtual string Caption
        {
            get { return "Updates"; }
        }

        /// <summary>
        /// Adds a button that closes the form with the given result; an OK or Yes button is the
        /// accept button, Cancel or No the cancel button.
        /// </summary>
        protected Button AddButton(string text, DialogResult result)
        {
            var button = new Button { Text = text, DialogResult = result, AutoSize = true };
            // A result closes only a modal form: a form that the workflow shows closes itself, once
            // the button's other handlers have run.
            if (result != DialogResult.None)
                button.Click += (sender, e) => { if (!Modal) BeginInvoke(new MethodInvoker(() => Close(result))); };
            mButtons.Controls.Add(button);
            if (result == DialogResult.OK || result == DialogResult.Yes)
                AcceptButton = button;
            else if (result == DialogResult.Cancel || result == DialogResult.No)
                CancelButton = button;
            return button;
        }

        /// <summary>
        /// Adds the form's content between the message and the buttons, filling the room unless
        /// docked otherwise.
        /// </summary>
        protected T AddContent<T>(T control) where T : Control
        {
            if (control.Dock == DockStyle.None)
                control.Dock = DockStyle.Fill;
            Controls.Add(control);
            control.BringToFront();
            return control;
        }

        /// <summary>
        /// Ends the form with a result.
        /// </summary>
        protected void Close(DialogResult result)
        {
            DialogResult = result;
            Close();
        }

        protected override void OnShown(EventArgs e)
        {
            lock (sOpenForms)
                sOpenForms.Add(this);
            base.OnShown(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            lock (sOpenForms)
                sOpenForms.Remove(this);
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Closes every update form still open.
        /// </summary>
        public static void CloseReentrantForms()
        {
            BaseForm[] forms;
            lock (sOpenForms)
                forms = sOpenForms.ToArray();
            foreach (var form in forms)
            {
                if (form.IsDisposed)
                    continue;
                if (form.InvokeRequired)
                    form.Invoke(new MethodInvoker(form.Close));
                else
                    form.Close();
            }
        }

        /// <summary>
        /// The text of a local file, else the address itself.
        /// </summary>
        protected static string TextOf(Uri uri)
        {
            return uri != null && uri.IsFile && System.IO.File.Exists(uri.LocalPath) ? System.IO.File.ReadAllText(uri.LocalPath) : Convert.ToString(uri);
        }

        /// <summary>
        /// One line a package: its title and size.
        /// </summary>
        protected static string Describe(Api.Updates.Advanced.UpdatePackage update)
        {
            return update.DisplayTitle + " (" + update.DisplayableContentSize + ", " + update.Importance + ")";
        }
    }
}
