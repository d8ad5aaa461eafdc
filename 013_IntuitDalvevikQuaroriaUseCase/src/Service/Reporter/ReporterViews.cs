namespace Intuit.Dalvevik.Quaroria.Service.Reporter
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using Intuit.Dalvevik.Map.UI;
    using Intuit.Dalvevik.Quaroria.UseCase;
    using Answer = System.Windows.Forms.DialogResult;
    using Button = System.Windows.Controls.Button;

    /// <summary>
    /// An alert in a WPF window: its buttons answer the alert (Result), as a message box would.
    /// </summary>
    public class AlertDialog : Window
    {
        public AlertDialog(AlertEventArgs alert)
        {
            TextBlock text = new TextBlock { Text = alert.Prompt, TextWrapping = TextWrapping.Wrap, MaxWidth = 420 };
            DialogLayout.Build(this, alert.Caption ?? string.Empty, text, Array.ConvertAll(Answers(alert.Buttons), answer =>
            {
                string label = answer == Answer.OK && alert.OkButtonTextOverride != null ? alert.OkButtonTextOverride
                    : answer == Answer.Cancel && alert.CancelButtonTextOverride != null ? alert.CancelButtonTextOverride : answer.ToString();
                bool? result = answer == Answer.Cancel || answer == Answer.No || answer == Answer.Abort ? false : true;
                return DialogLayout.Button(this, label, result, () => alert.Result = answer);
            }));
        }

        private static Answer[] Answers(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { Answer.OK, Answer.Cancel };
                case MessageBoxButtons.YesNo: return new[] { Answer.Yes, Answer.No };
                case MessageBoxButtons.YesNoCancel: return new[] { Answer.Yes, Answer.No, Answer.Cancel };
                case MessageBoxButtons.RetryCancel: return new[] { Answer.Retry, Answer.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { Answer.Abort, Answer.Retry, Answer.Ignore };
                default: return new[] { Answer.OK };
            }
        }
    }

    /// <summary>
    /// Asks for the user's feedback (the Feedback command).
    /// </summary>
    public class FeedbackEventArgs : EventArgs
    {
        public FeedbackStartContext StartContext { get; set; }

        /// <summary>The screen the user was on.</summary>
        public string HelpContext { get; set; }
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.Reporter.Reporter.WPF
{
    using System.Windows;
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase;

    /// <summary>
    /// The feedback form: what the user writes is sent as a problem report, with where it was
    /// started from and the screen.
    /// </summary>
    public class FeedbackView : Window, IFeedbackForm
    {
        public FeedbackView(FeedbackStartContext startContext, string helpContext)
        {
            TextBox text = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, MinWidth = 360, MinHeight = 160 };
            DialogLayout.Build(this, "Feedback", text,
                DialogLayout.Button(this, "Send", true, () => ProblemReporterService.Instance.SendReportInBackground(
                    this, null, "Feedback", new System.Collections.Generic.Dictionary<string, string> { { "Start", startContext.ToString() }, { "Screen", helpContext }, { "Text", text.Text } }, true)),
                DialogLayout.Button(this, "Cancel", false));
        }

        public bool Result()
        {
            return this.DialogResult == true;
        }
    }
}
