using System;
using System.IO;
using System.Text;
using System.ServiceProcess;
using System.Reflection;
using System.Configuration;
using System.Threading;
using Intuit.Jalrato.Map.Features.Reporter;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Builds one problem report for a caught exception. It attaches installer and .NET setup logs
    /// and adds exception details as custom fields. The report is then shown or sent through a
    /// ProblemReportController. All preparation happens in the constructor.
    /// </summary>
    class ProblemReporter
    {
        public ProblemReporter(System.Exception caughtException, IInstallerDataDictionary dataOwner)
        {
            // Set before anything else can fail. The flag is static, so it is shared by every
            // reporter and stays true until ErrorHandled is reset.
            ProblemReporter.errorHandled = true;

            // Must be assigned before ProductInfo is built, because SkuName and ProductType read
            // owner.
            owner = dataOwner;

            // Release is fixed at "2018". Version comes from the entry assembly, and SKU and type
            // come from install variables.
            productInfo = new ProductInfo(ProductName, SubProductName, "2018", Version(), SkuName(), ProductType());

            report = new ProblemReport(caughtException, productInfo);

            // caughtException must not be null, because PrepReport reads its StackTrace,
            // InnerException, TargetSite and Source.
            PrepReport(caughtException);
        }

        /// <summary>
        /// Same as the other constructor, but the report carries the given error code. That code
        /// goes into the lookup URL and the not-found detail text.
        /// </summary>
        public ProblemReporter(int errorCode, System.Exception caughtException, IInstallerDataDictionary dataOwner)
        {
            ProblemReporter.errorHandled = true;

            owner = dataOwner;

            productInfo = new ProductInfo(ProductName, SubProductName, "2018", Version(), SkuName(), ProductType());

            report = new ProblemReport(errorCode, caughtException, productInfo);

            PrepReport(caughtException);
        }

        /// <summary>
        /// Prepares the report for sending by adding supplied data values.
        /// </summary>
        /// <param name="exception">Exception to be used in generating the report.</param>
        private void PrepReport(Exception exception)
        {
            report.AddAttachments(ApplicationUtils.getCommonApplicationDataPath() + String.Format(@"\Intuit\TurboTax\MSI\{0}\Logs", "TY18"), true);

            //Add .NET Framework Install Logs to Attachments
            try
            {
                // Only top-level temp files matching the .NET Framework 4 setup name pattern are
                // attached. A failure here is only logged, and report preparation continues.
                string[] directoryFileList = Directory.GetFiles(Path.GetTempPath(), "Microsoft .NET Framework 4*Setup*", SearchOption.TopDirectoryOnly);

                foreach (string file in directoryFileList)
                {
                    report.AddAttachment(file);
                }
            }
            catch (Exception ex)
            {
                ApplicationUtils.WriteLiteLog("Exception adding .NET 4 Logging Information PrepReport: " + ex.Message + ":" + (ex.InnerException == null ? string.Empty : ex.InnerException.Message));
            }

            report.AddInfo(new InstalledProductsInfo(true));

            // read the reporter url key off the config file
            string problemReporterUrl = ConfigurationManager.AppSettings[ProblemReporterUrlKey];

            // if one is not found, we will default to this url
            if (string.IsNullOrWhiteSpace(problemReporterUrl))
            {
                // A missing, empty or whitespace-only setting falls back to the default, as do the
                // support and privacy URLs below.
                problemReporterUrl = ProblemReporterUrlDefault;
            }

            // Generate the solution lookup url            
            System.Text.StringBuilder sb = new StringBuilder();
            // Placeholders are substituted in place. For example, error code 1603 turns
            // "errorcode={ErrorCode}" into "errorcode=1603".
            sb.AppendFormat("{0}{1}",problemReporterUrl, ReporterParamters);
            sb.Replace("{ErrorCode}", report.ErrorCode.ToString());
            sb.Replace("{ProductName}", report.ProductInfo.ProductName);
            sb.Replace("{ProductVersion}", report.ProductInfo.ProductVersion);
            sb.Replace("{SubproductName}", report.ProductInfo.SubproductName);
            sb.Replace("{ProductRelease}", report.ProductInfo.ProductRelease);
                            
            // Create the reportsender object for sending the report
            sfLoopReportSender = new SimpleFeedbackLoopReportSender(report, problemReporterUrl, sb.ToString());
                                    
            // Each value goes through AddCustomField, so a null or empty value is sent as "[null]"
            // and values over 4000 characters are split.
            AddCustomField(sfLoopReportSender, OperatingSystemCustomField, Environment.OSVersion.ToString());
            AddCustomField(sfLoopReportSender, ReportSourceCustomField, report.ReportSource);
            AddCustomField(sfLoopReportSender, StackTraceCustomField, exception.StackTrace);
            AddCustomField(sfLoopReportSender, InnerExceptionCustomField,
                exception.InnerException == null ? "[null]" : exception.InnerException.ToString());
            AddCustomField(sfLoopReportSender, TargetSiteCustomField,
                exception.TargetSite == null ? "[null]" : exception.TargetSite.ToString());
            AddCustomField(sfLoopReportSender, ExceptionSourceCustomField, exception.Source);
            
            // Read support url key from config and default to 
            // the support url if the value is not in config
            string customerSupportUrl = ConfigurationManager.AppSettings[ProblemReporterSupportUrlKey];
            if (string.IsNullOrWhiteSpace(customerSupportUrl))
            {
                customerSupportUrl = ProblemReporterSupportUrlDefault;
            }

            // Read privacy url key from config and default to 
            // the privacy url if the value is not in config
            string privacyPolicyUrl = ConfigurationManager.AppSettings[ProblemReporterPrivacyUrlKey];
            if (string.IsNullOrWhiteSpace(privacyPolicyUrl))
            {
                privacyPolicyUrl = ProblemReporterPrivacyUrlDefault;
            }

            // Create the report view configuration.
            ViewConfiguration reportViewConfig = ReportViewConfig;
            reportViewConfig.Title = "TurboTax - Error";            
            // A configured value that is not an absolute URI makes System.Uri throw
            // UriFormatException, which propagates out of the constructor.
            reportViewConfig.CustomerSupportUri = new System.Uri(customerSupportUrl);
            reportViewConfig.PrivacyPolicyUri = new System.Uri(privacyPolicyUrl);
            reportViewConfig.HeaderWhenSolutionNotFound = IntroWhenSolutionNotFound;
            // For error code 1603 the text ends with "Error Code: 1603.".
            reportViewConfig.DetailWhenSolutionNotFound = String.Format(DetailWhenSolutionNotFound, report.ErrorCode.ToString());
            reportViewConfig.HeaderWhenSolutionFound = IntroWhenSolutionFound;
            reportViewConfig.DetailWhenSolutionFound = DetailWhenSolutionFound;

            // Create the reportcontroller for computing the error summary            
            reportController = new ProblemReportController(sfLoopReportSender, reportViewConfig);    
        }
        /// <summary>
        /// The view configuration used by the problem report dialog.
        /// </summary>
        public ViewConfiguration ReportViewConfig
        {
            set { myReportViewConfig = value; }
            get
            {
                // PrepReport runs inside the constructor, so it always fills in this lazily
                // created WpfViewConfiguration. Assigning the property later replaces the object
                // that UserInitiatedReport edits, not the one PrepReport configured.
                if (null == myReportViewConfig)
                {
                    myReportViewConfig = new WpfViewConfiguration();
                }
                return myReportViewConfig;
            }
        }
        /// <summary>
        /// Property to determine if the setup wants to report error automatically.
        /// </summary>
        public bool AutoSendCrashReport
        {
            get
            {
                // False when there is no owner or no AutoSendCrashReport variable. Otherwise true
                // only when the value's text is exactly "1".
                if (null != owner)
                {
                    RegistryVariable autoSendCrashReport = owner.getInstallVariableForKey<RegistryVariable>("AutoSendCrashReport") as RegistryVariable;
                    if (null != autoSendCrashReport)
                    {
                        return string.Equals(autoSendCrashReport.Value.ToString(), "1");
                    }
                }
                return false;
            }            
        }

        /// <summary>
        /// Wait time for the reporter to send the report to server
        /// </summary>
        private TimeSpan myMaxWaitForReportToSent = TimeSpan.FromMilliseconds(60000);

        // ***********************************************************************************
        // PRIVATE MEMBERS
        // ***********************************************************************************
        private ProductInfo productInfo;
        /// <summary>
        /// One sender per reporter. Each background send attaches its completion handler and
        /// removes it again afterwards.
        /// </summary>
        private SimpleFeedbackLoopReportSender sfLoopReportSender;   
        private ProblemReport report;
        private ProblemReportController reportController;
        private IInstallerDataDictionary owner;
        /// <summary> Member Field used to handle mutiltiple attempt to send the report in case of wpf render thread 
        /// queue being inactive </summary>
        private static bool errorHandled;
        /// <summary> Synchronizer to synchronize the background thread and the UI thread</summary>
        private AutoResetEvent myAutoResetEvent;
        // ***********************************************************************************
        // CONSTANTS
        // ***********************************************************************************
        private const int maxCustomDataPacketSize               = 4000;
        // parameters for the url for the problem reporter
        public const string ReporterParamters                   = "?reporttype=error&actionoverride=lookup&errorcode={ErrorCode}&product={ProductName}&version={ProductVersion}&subproduct={SubproductName}&release={ProductRelease}";

        // keys we look for on the app settings config file
        private const string ProblemReporterUrlKey             = "OnLine.ProblemReporter";        
        private const string ProblemReporterSupportUrlKey       = "OnLine.ProblemReporterSupport";
        private const string ProblemReporterPrivacyUrlKey = "OnLine.ProblemReporterPrivacy";

        // default urls are defined here
        private const string ProblemReporterUrlDefault = "https://feedback.example/j/sfloop";
        private const string ProblemReporterSupportUrlDefault = "http://support.example/support";
        private const string ProblemReporterPrivacyUrlDefault = "http://privacy.example/privacy";

        // Custom Fields
        private const string OperatingSystemCustomField         = "OperatingSystem";
        private const string ReportSourceCustomField            = "ReportSource";
        private const string StackTraceCustomField              = "StackTrace";
        private const string InnerExceptionCustomField          = "InnerException";        
        private const string TargetSiteCustomField              = "TargetSite";        
        private const string ExceptionSourceCustomField         = "ExceptionSource";
        private const string MessageCustomField                 = "ErrorMessage";

        // Constants for product info.
        private const string ProductName                           = "TurboTax";
        private const string SubProductName                        = "Installer";

        /// <summary>
        /// The details when no solution is found is specified here.
        /// </summary>
        private const string DetailWhenSolutionNotFound     = "If you were in the middle of something, the information you were working on might be lost. We apologize for the inconvenience. Error Code: {0}.";
        /// <summary>
        /// The details when solution is found is specified here.
        /// </summary>
        private const string DetailWhenSolutionFound        = "Great news!  We have a solution for you!";
        /// <summary>
        /// The intro when no solution is found is specified here.
        /// </summary>
        private const string IntroWhenSolutionNotFound      = "Please help the TurboTax team eliminate this error by telling us what you were doing when this error occurred.";
        /// <summary>
        /// The intro when a solution is found is specified here.
        /// </summary>
        private const string IntroWhenSolutionFound         = "We have a solution for you!";

        /// <summary>
        /// The field is used to store the ViewConfiguration object.
        /// Accessor: ReportViewConfig.
        /// </summary>
        private ViewConfiguration myReportViewConfig;

        private System.Version GetCurrentVersion()
        {
            // Reads the version of the process entry assembly, not the assembly containing this
            // class.
            return Assembly.GetEntryAssembly().GetName().Version;
        }

        #region Methods exposed

        /// <summary>
        /// Get/Set property for ErrorHandled field.
        /// </summary>
        public static bool ErrorHandled
        {
            get
            {
                return errorHandled;
            }
            set
            {
                ProblemReporter.errorHandled = value;
            }
        }

        /// <summary>
        /// Displays the problem report dialog with the user initiated flag set to true.
        /// This action is initiated by the user.
        /// </summary>
        public void UserInitiatedReport()
        {
            // Appends the report before the dialog is shown.
            IReportAppender ra = Intuit.Jalrato.Esd.WinClient.Api.ProblemReportAppender.CreateReportAppender();
            ra.AppendToReport(report);

            // Replaces the not-found texts that PrepReport set. The detail becomes empty, so the
            // "Error Code" text is no longer included.
            ReportViewConfig.HeaderWhenSolutionNotFound = "Help Us Investigate TurboTax";
            ReportViewConfig.DetailWhenSolutionNotFound = "";

            //send the user initiated report to the server
            Nullable<bool> result = reportController.ShowModal(ProblemReportOperation.Send);            
        }

        /// <summary>
        /// Adds a custom field with the specified value to the report.
        /// </summary>
        private void AddCustomField(SimpleFeedbackLoopReportSender reportSender, string customFieldName, string customFieldData)
        {
            // A field without a name is dropped entirely, value included.
            if (string.IsNullOrEmpty(customFieldName))
                return;

            if (string.IsNullOrEmpty(customFieldData))
            {
                customFieldData = "[null]";
            }

            // Worked example: 9500 characters gives ceil(9500 / 4000) = 3 pieces. Exactly 4000
            // characters gives 1 piece, sent under the plain field name.
            int itemsCount = (int)Math.Ceiling((double)customFieldData.Length / (double)maxCustomDataPacketSize);

            if (itemsCount > 1)
            {
                for (int i = 0; i < itemsCount; i++)
                {
                    int splitFrom = i * maxCustomDataPacketSize;
                    // Every piece is 4000 characters except possibly the last. With 9500
                    // characters the pieces start at 0, 4000 and 8000, and their lengths are 4000,
                    // 4000 and 1500.
                    int splitSize = customFieldData.Length < (i + 1) * maxCustomDataPacketSize ? customFieldData.Length - (i * maxCustomDataPacketSize) : maxCustomDataPacketSize;

                    // Piece names are 1-based, for example "StackTrace_1_of_3" through
                    // "StackTrace_3_of_3".
                    reportSender.AddCustomFieldValue(customFieldName + "_" + (i + 1) + "_of_" + itemsCount,
                        customFieldData.Substring(splitFrom, splitSize));
                }
            }
            else
            {
                reportSender.AddCustomFieldValue(customFieldName, customFieldData);
            }
        }
        
        /// <summary>
        /// Process an automatic send of a report
        /// Shows the modal error dialogue box and the send text that the user can overrid
        /// This also broadcasts if the user overrides
        /// </summary>
        public void ShowDialogCheckForSolution()
        {
            try
            {
                // A background send happens only when the dialog returns false and
                // AutoSendCrashReport is set. A true or null result ends here.
                Nullable<bool> SendError = reportController.ShowModal(ProblemReportOperation.CheckForSolutionAndSend);

                //nothing more to do when the dialog returned true or no result
                if(SendError == true || SendError == null)                
                {
                }
                else if (AutoSendCrashReport)
                {
                    PrepareAndSendReportInBackground();
                }
            }
            catch (Exception e)
            {
                // Exceptions from the dialog or the send are logged and not rethrown.
                ApplicationUtils.WriteLiteLog("ProblemReportService::ShowDialogCheckForSolution(): Exception occurred while sending problem report. Exception details: \n" + e);
            }
        }

        /// <summary>
        /// Prepare and Send report in background thread.
        /// </summary>
        private void PrepareAndSendReportInBackground()
        {
            try
            {
                Thread backgroundThread = new Thread(
                 new ThreadStart(() =>
                 {
                     this.SendReportInBackground();
                 })                                
                );
                // Created before the thread starts, so SendReportInBackground always has an event
                // to wait on. Each send gets a fresh event.
                this.myAutoResetEvent = new AutoResetEvent(false);
                backgroundThread.Start();
                // Blocks the calling thread until the background send completes or its 60-second
                // wait runs out.
                backgroundThread.Join();
            }
            catch (Exception e)
            {
                ApplicationUtils.WriteLiteLog("ProblemReportService::PrepareAndSendReportInBackground(): Exception occurred while sending problem report. Exception details: \n" + e);
            }
        }

        private Object SendReportInBackground()
        {
            ReportSender reportSender = sfLoopReportSender;
            try
            {
                // Subscribed before SendReportAsync, so a completion raised right away still sets
                // the event.
                reportSender.SendReportCompleted += this.reportSender_SendReportCompleted;
                reportSender.SendReportAsync();
                // Returns on completion or after myMaxWaitForReportToSent (60000 ms = 60 s),
                // whichever comes first. The send result is not examined.
                this.myAutoResetEvent.WaitOne(this.myMaxWaitForReportToSent);
            }
            catch (Exception e)
            {
                ApplicationUtils.WriteLiteLog("ProblemReportService::SendReportInBackground(): Exception occurred while sending problem report. Exception details: \n" + e);
            }
            finally
            {
                // Removed on every path, so repeated sends never leave more than one handler
                // attached to the shared sender.
                reportSender.SendReportCompleted -= this.reportSender_SendReportCompleted;
            }

            return null;
        }
                
        /// <summary>
        /// Delegate method which gets called once the MapNative has sent the auto report.
        /// Resets the auto event.
        /// </summary>
        /// <param name="sender">Sender which sent the event.</param>
        /// <param name="e">SendReportCompletedEventArgs object</param>
        void reportSender_SendReportCompleted(object sender, SendReportCompletedEventArgs e)
        {
            // Releases the WaitOne in SendReportInBackground.
            this.myAutoResetEvent.Set();
        }
                            
        /// <summary>
        /// Shows the problem report dialog with the send operation.
        /// </summary>
        public void ShowDialogSend()
        {
            // Unlike ShowDialogCheckForSolution, this never starts a background send, whatever the
            // dialog returns.
            Nullable<bool> showError = reportController.ShowModal(ProblemReportOperation.Send);            
        }        

        /// <summary>
        /// Sets the error message to be used in the problem report.
        /// </summary>
        /// <param name="msg">Message to be set.</param>
        public void SetMessage(string msg)
        {
            // Null or empty messages are sent as "[null]", and long ones are split into numbered
            // pieces by AddCustomField.
            AddCustomField(sfLoopReportSender, MessageCustomField, msg);
        }
        #endregion
        #region Private members

        private string Version()
        {
            Version version = GetCurrentVersion();
            string appVersion = version.Build + "." + version.Revision;

            return appVersion;
        }

        private string SkuName()
        {
            string skuName = "Deluxe";

            string skuValue = null;

            try
            {
                if (null != owner)
                {
                    // Lower-cased so the matches below ignore case. Any exception during the
                    // lookup returns "Deluxe".
                    skuValue = owner.getInstallVariableForKey<InstallVariable>("SKUName").Value.ToString().ToLowerInvariant();
                }
                else
                {
                    return skuName;
                }
            }
            catch (Exception)
            {
                return skuName;
            }

            // Order matters: a value containing both "home" and "business" must match "home" first
            // to map to HomeAndBusiness. A value with no match stays "Deluxe".
            if (skuValue.Contains("basic"))
            {
                skuName = "Basic";
            }
            else if (skuValue.Contains("home"))
            {
                skuName = "HomeAndBusiness";
            }
            else if (skuValue.Contains("business"))
            {
                skuName = "SmallBusiness";
            }
            else if (skuValue.Contains("premier"))
            {
                skuName = "Premier";
            }

            return skuName;
        }

        private string ProductType()
        {
            try
            {
                if (null != owner)
                {
                    // Only whether the "Download" variable is defined counts, not its value. No
                    // owner, or an exception, yields "Download".
                    bool ProductType = owner.isInstallVariableDefined("Download");
                    if (ProductType)
                    {
                        return "Download";
                    }
                    else
                    {
                        return "CD";
                    }
                }
                else
                {
                    return "Download";
                }
            }
            catch (Exception)
            {
                ApplicationUtils.WriteLiteLog("Returning Download on Exception");
                return "Download";
            }
        }
        #endregion
    }
}
