using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace Intuit.Jalrato.Map.Features.Reporter
{
    /// <summary>
    /// The product a report is about.
    /// </summary>
    public class ProductInfo
    {
        public ProductInfo(string productName, string subproductName, string productRelease, string productVersion, string productSku, string productType)
        {
            ProductName = productName;
            SubproductName = subproductName;
            ProductRelease = productRelease;
            ProductVersion = productVersion;
            ProductSku = productSku;
            ProductType = productType;
        }

        public string ProductName { get; private set; }

        public string SubproductName { get; private set; }

        public string ProductRelease { get; private set; }

        public string ProductVersion { get; private set; }

        public string ProductSku { get; private set; }

        public string ProductType { get; private set; }
    }

    /// <summary>
    /// A report of an error (or of the user's own problem) with its attachments and information.
    /// </summary>
    public class ProblemReport : Report
    {
        private readonly List<string> mInfo = new List<string>();

        public ProblemReport(Exception exception, ProductInfo productInfo)
        {
            Exception = exception;
            ProductInfo = productInfo;
            ReportSource = exception == null ? "User" : "Error";
        }

        public ProblemReport(int errorCode, Exception exception, ProductInfo productInfo)
            : this(exception, productInfo)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; private set; }

        public Exception Exception { get; private set; }

        public ProductInfo ProductInfo { get; private set; }

        public string ReportSource { get; set; }

        public IList<string> Info
        {
            get { return mInfo.AsReadOnly(); }
        }

        public void AddInfo(object info)
        {
            mInfo.Add(info.ToString());
        }

        /// <summary>
        /// Attaches the files of a folder (and of its subfolders when recurse); a missing folder adds none.
        /// </summary>
        public void AddAttachments(string directory, bool recurse)
        {
            if (Directory.Exists(directory))
            {
                foreach (string file in Directory.GetFiles(directory, "*", recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                {
                    AddAttachment(file);
                }
            }
        }
    }

    /// <summary>
    /// The products on this machine, as a report's information.
    /// </summary>
    public class InstalledProductsInfo
    {
        private readonly bool mIncludeRuntime;

        public InstalledProductsInfo(bool includeRuntime)
        {
            mIncludeRuntime = includeRuntime;
        }

        public override string ToString()
        {
            return "OS: " + Environment.OSVersion + (mIncludeRuntime ? "; CLR: " + Environment.Version : string.Empty);
        }
    }

    public class SendReportCompletedEventArgs : EventArgs
    {
        public SendReportCompletedEventArgs(Exception error)
        {
            Error = error;
        }

        /// <summary>
        /// Why sending failed; null when the report was sent.
        /// </summary>
        public Exception Error { get; private set; }
    }

    /// <summary>
    /// Sends a report.
    /// </summary>
    public abstract class ReportSender
    {
        public event EventHandler<SendReportCompletedEventArgs> SendReportCompleted;

        /// <summary>
        /// Sends on a pool thread; SendReportCompleted tells the outcome.
        /// </summary>
        public void SendReportAsync()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                Exception error = null;
                try
                {
                    SendReport();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                var handler = SendReportCompleted;
                if (handler != null)
                {
                    handler(this, new SendReportCompletedEventArgs(error));
                }
            });
        }

        protected abstract void SendReport();
    }

    /// <summary>
    /// Posts a problem report's fields, as a form, to the feedback server's URL.
    /// </summary>
    public class SimpleFeedbackLoopReportSender : ReportSender
    {
        private readonly ProblemReport mReport;
        private readonly string mUrl;
        private readonly NameValueCollection mFields = new NameValueCollection();

        public SimpleFeedbackLoopReportSender(ProblemReport report, string url, string lookupUrl)
        {
            mReport = report;
            mUrl = url;
            LookupUrl = lookupUrl;
        }

        /// <summary>
        /// Where a solution for the report's error is looked up.
        /// </summary>
        public string LookupUrl { get; private set; }

        public void AddCustomFieldValue(string name, string value)
        {
            mFields[name] = value;
        }

        protected override void SendReport()
        {
            var fields = new NameValueCollection(mFields);
            fields["ErrorCode"] = mReport.ErrorCode.ToString();
            fields["Product"] = mReport.ProductInfo.ProductName + " " + mReport.ProductInfo.SubproductName + " " + mReport.ProductInfo.ProductRelease;
            fields["Info"] = string.Join("\n", mReport.Info);
            fields["Attachments"] = string.Join("\n", mReport.Attachments);
            using (var client = new WebClient())
            {
                client.UploadValues(mUrl, fields);
            }
        }
    }

    /// <summary>
    /// The texts and links the report dialog shows.
    /// </summary>
    public class ViewConfiguration
    {
        public string Title { get; set; }

        public Uri CustomerSupportUri { get; set; }

        public Uri PrivacyPolicyUri { get; set; }

        public string HeaderWhenSolutionFound { get; set; }

        public string DetailWhenSolutionFound { get; set; }

        public string HeaderWhenSolutionNotFound { get; set; }

        public string DetailWhenSolutionNotFound { get; set; }
    }

    public class WpfViewConfiguration : ViewConfiguration
    {
    }

    public enum ProblemReportOperation
    {
        Send,
        CheckForSolutionAndSend
    }

    /// <summary>
    /// Shows a problem report in a dialog. An error's report (CheckForSolutionAndSend) is sent at
    /// once and the dialog tells the outcome; a report of the user's own (Send) is sent when the
    /// user chooses Send.
    /// </summary>
    public class ProblemReportController
    {
        private static readonly TimeSpan SendTimeout = TimeSpan.FromSeconds(30);
        private readonly ReportSender mSender;
        private readonly ViewConfiguration mView;

        public ProblemReportController(ReportSender sender, ViewConfiguration view)
        {
            mSender = sender;
            mView = view;
        }

        /// <summary>
        /// True when the report was sent, false when it was not.
        /// </summary>
        public bool? ShowModal(ProblemReportOperation operation)
        {
            bool automatic = operation == ProblemReportOperation.CheckForSolutionAndSend;
            bool sent = automatic && Send();
            string status = automatic ? (sent ? "A report of this problem was sent." : "The report of this problem could not be sent.") : "Send a report of this problem?";
            using (var dialog = new Form { Text = mView.Title, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, ClientSize = new System.Drawing.Size(440, 190), MinimizeBox = false, MaximizeBox = false })
            {
                dialog.Controls.Add(new Label { Text = mView.HeaderWhenSolutionNotFound + "\n\n" + mView.DetailWhenSolutionNotFound + "\n\n" + status, Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(416, 130) });
                if (!automatic)
                {
                    var send = new Button { Text = "Send", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(254, 152) };
                    dialog.Controls.Add(send);
                    dialog.AcceptButton = send;
                }
                var close = new Button { Text = automatic ? "Close" : "Don't Send", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(340, 152) };
                dialog.Controls.Add(close);
                dialog.CancelButton = close;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    sent = Send();
                }
            }
            return sent;
        }

        private bool Send()
        {
            Exception error = new TimeoutException("The report was not sent in time.");
            var done = new ManualResetEvent(false);
            EventHandler<SendReportCompletedEventArgs> completed = (sender, e) =>
            {
                error = e.Error;
                done.Set();
            };
            mSender.SendReportCompleted += completed;
            mSender.SendReportAsync();
            done.WaitOne(SendTimeout);
            mSender.SendReportCompleted -= completed;
            return error == null;
        }
    }
}
