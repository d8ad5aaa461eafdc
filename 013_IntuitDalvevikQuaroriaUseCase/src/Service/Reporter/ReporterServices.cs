namespace Intuit.Dalvevik.Quaroria.Service.Reporter
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Intuit.Dalvevik.Map;
    using Intuit.Dalvevik.Map.UI;
    using Intuit.Dalvevik.Quaroria.Kernel.Config;
    using Intuit.Dalvevik.Quaroria.Service.Analytics;

    /// <summary>
    /// Shows alerts (AlertEventArgs) through the registered handler: a message box unless another
    /// handler is registered.
    /// </summary>
    public class AlertService : IAlertService
    {
        private static readonly AlertService instance = new AlertService();

        private ShowAlertHandler handler;

        public static AlertService Instance
        {
            get { return instance; }
        }

        public void SetDefaultAlertHandler()
        {
            this.handler = (caption, prompt, buttons, icon, legacyError) =>
                MessageBox.Show(legacyError == 0 ? prompt : prompt + Environment.NewLine + this.TechnicalSupportLink(legacyError), caption, buttons, icon);
        }

        public void RegisterAlertHandler(ShowAlertHandler alertHandler)
        {
            this.handler = alertHandler;
        }

        /// <summary>
        /// Shows the alert and returns, and sets in it, the user's answer.
        /// </summary>
        public DialogResult Show(EventArgs alrt)
        {
            AlertEventArgs alert = (AlertEventArgs)alrt;
            alert.Result = this.handler(alert.Caption, alert.Prompt, alert.Buttons, alert.Icon, alert.LegacyError);
            return alert.Result;
        }

        /// <summary>
        /// The support page of the error, from the product's web addresses
        /// ("OnLine.TechnicalSupportUrl", a format whose {0} is the error).
        /// </summary>
        public string TechnicalSupportLink(int error)
        {
            return string.Format(ConfigManager.GetString(ConfigConst.ProductUrlConfiguration, "OnLine.TechnicalSupportUrl", "{0}"), error);
        }
    }

    /// <summary>
    /// Sends metrics events, when the user allows it (the preference "MetricsEventService.Enabled"):
    /// the registered handlers add their details, and the event goes to the application log (no
    /// metrics server can be reached from here).
    /// </summary>
    public class MetricsEventService : IMetricsEventService
    {
        private const string EnabledKey = "Intuit.Dalvevik.Quaroria.Service.Reporter.MetricsEventService.Enabled";
        private static readonly MetricsEventService instance = new MetricsEventService();

        public static MetricsEventService Instance
        {
            get { return instance; }
        }

        public Action<MetricsEventContext> DefaultEventDetailsHandler { get; set; }

        public Action<MetricsEventContext> DefaultTaxReturnEventDetailsHandler { get; set; }

        public Action<ImprovedMetricsEventContext> ImprovedMetricsEventHandler { get; set; }

        public IAnalyticsEventService AnalyticsInstance { get; set; }

        public bool EnableService
        {
            get { return ConfigManager.GetBoolean(ConfigConst.WntaPreferences, EnabledKey, true); }
            set { ConfigManager.SetBoolean(ConfigConst.WntaPreferences, EnabledKey, value); }
        }

        public void SendMetricsEvent(MetricsEventContext metricsEvent)
        {
            if (!this.EnableService)
            {
                return;
            }

            this.DefaultEventDetailsHandler?.Invoke(metricsEvent);
            this.DefaultTaxReturnEventDetailsHandler?.Invoke(metricsEvent);
            StringBuilder line = new StringBuilder("Metrics ").Append(metricsEvent.EventName);
            foreach (KeyValuePair<string, string> detail in metricsEvent.EventDetails)
            {
                line.Append(' ').Append(detail.Key).Append('=').Append(detail.Value);
            }

            Logger.Instance().Info(line.ToString());
        }

        public void SendMetricsEvent(ImprovedMetricsEventContext metricsEvent)
        {
            if (this.EnableService)
            {
                this.ImprovedMetricsEventHandler?.Invoke(metricsEvent);
            }
        }
    }

    /// <summary>
    /// Reports problems (an exception with what was being done).
    /// </summary>
    public interface IProblemReporterService
    {
        void ReportException(object sender, Exception exception, string message);

        long SendReportInBackground(object sender, Exception exception, string feature, IDictionary<string, string> properties, bool userInitiated);
    }

    /// <summary>
    /// Writes each problem report, numbered, to a file in the reports folder
    /// (%LocalApplicationData%/Quaroria/ProblemReports unless ReportFolder is set); the report server
    /// can't be reached from here.
    /// </summary>
    public class ProblemReporterService : IProblemReporterService
    {
        private static readonly ProblemReporterService instance = new ProblemReporterService();
        private static long lastCode = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;

        public ProblemReporterService()
        {
            this.ReportFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Quaroria", "ProblemReports");
        }

        public static ProblemReporterService Instance
        {
            get { return instance; }
        }

        public string ReportFolder { get; set; }

        public void ReportException(object sender, Exception exception, string message)
        {
            this.Write(sender, exception, message, null);
        }

        /// <summary>
        /// Writes the report on a pool thread and returns its number at once.
        /// </summary>
        public long SendReportInBackground(object sender, Exception exception, string feature, IDictionary<string, string> properties, bool userInitiated)
        {
            long code = Interlocked.Increment(ref lastCode);
            ThreadPool.QueueUserWorkItem(state => this.Write(sender, exception, feature, properties, code));
            return code;
        }

        private long Write(object sender, Exception exception, string message, IDictionary<string, string> properties, long code = 0)
        {
            if (code == 0)
            {
                code = Interlocked.Increment(ref lastCode);
            }

            StringBuilder report = new StringBuilder();
            report.AppendLine("Report " + code + " at " + DateTime.Now.ToString("u"));
            report.AppendLine("From: " + (sender == null ? "-" : sender.GetType().FullName));
            report.AppendLine("About: " + message);
            foreach (KeyValuePair<string, string> property in properties ?? new Dictionary<string, string>())
            {
                report.AppendLine(property.Key + ": " + property.Value);
            }

            report.AppendLine(Convert.ToString(exception));
            try
            {
                Directory.CreateDirectory(this.ReportFolder);
                File.WriteAllText(Path.Combine(this.ReportFolder, "report-" + code + ".txt"), report.ToString());
            }
            catch (IOException e)
            {
                Logger.Instance().Error("Problem report " + code + " not written", e);
            }

            return code;
        }
    }
}
