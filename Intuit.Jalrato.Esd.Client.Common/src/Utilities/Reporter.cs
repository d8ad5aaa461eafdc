using System;
using System.Threading;
using System.Windows.Forms;
using Intuit.Jalrato.Map.Features.Reporter;

namespace Intuit.Jalrato.Esd.Client.Common.Utilities
{
    /// <summary>
    /// The problem reporter: the product that a problem report describes and the error code that it carries.
    /// An instance reports one error: it asks the user, then sends the report with the client's logs to
    /// the destination (else to the alternate destination).
    /// </summary>
    public class Reporter
    {
        private readonly Exception mException;
        private readonly string mDestination;
        private readonly string mProductName;
        private readonly string mVersion;

        public Reporter(IWin32Window owner, Exception exception, string destination, string productName, string version)
        {
            mException = exception;
            mDestination = destination;
            mProductName = productName;
            mVersion = version;
        }

        public static string ProductName { get; private set; }
        public static string ProductVersion { get; private set; }
        public static int? ErrorCode { get; private set; }

        public string AlternateDestination { get; set; }
        public string AppIconLocation { get; set; }
        public bool UserSolicited { get; set; }
        public string ProductDisplayName { get; set; }
        public string MetricsSource { get; set; }

        /// <summary>
        /// Sets the product and the error of the next report (ApiLogger calls it for an error that reports its own code).
        /// </summary>
        public static void InitializeProductInfo(string productName, string version, IReportErrorOverride error)
        {
            ProductName = productName;
            ProductVersion = version;
            ErrorCode = error == null ? null : error.ErrorCode;
        }

        /// <summary>
        /// Asks the user whether to send the report; sent tells whether it reached a destination.
        /// </summary>
        public void CheckForSolutionAndSend(out bool sent)
        {
            var report = new ProblemReport(ErrorCode ?? 0, mException, new ProductInfo(mProductName, null, mVersion, mVersion, null, null));
            report.ReportSource = UserSolicited ? "User" : "Error";
            report.AddInfo(new InstalledProductsInfo(true));
            ReportAppender.AppendEsdDiagnosticInfo(report);
            var view = new ViewConfiguration
            {
                Title = ProductDisplayName,
                HeaderWhenSolutionNotFound = ProductDisplayName + " has a problem and must close.",
                DetailWhenSolutionNotFound = mException == null ? null : mException.Message
            };
            Exception error = null;
            var done = new ManualResetEvent(false);
            var sender = CreateSender(report, mDestination);
            sender.SendReportCompleted += (s, e) => { error = e.Error; done.Set(); };
            sent = new ProblemReportController(sender, view).ShowModal(ProblemReportOperation.CheckForSolutionAndSend) == true
                && done.WaitOne(TimeSpan.FromSeconds(60)) && error == null;
            if (!sent && error != null && !string.IsNullOrEmpty(AlternateDestination))
            {
                done.Reset();
                sender = CreateSender(report, AlternateDestination);
                sender.SendReportCompleted += (s, e) => { error = e.Error; done.Set(); };
                sender.SendReportAsync();
                sent = done.WaitOne(TimeSpan.FromSeconds(60)) && error == null;
            }
        }

        private SimpleFeedbackLoopReportSender CreateSender(ProblemReport report, string url)
        {
            var sender = new SimpleFeedbackLoopReportSender(report, url, null);
            sender.AddCustomFieldValue("ProductDisplayName", ProductDisplayName);
            sender.AddCustomFieldValue("MetricsSource", MetricsSource);
            return sender;
        }
    }
}
