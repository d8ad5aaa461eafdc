/*
 * Keeps one process-wide table that maps installer error codes to InstallationError records, each
 * holding a title, details text and a help link. It also keeps a short list of codes that count as
 * graceful exits. The first read of ControllerInstance builds the single instance under a lock,
 * and its constructor fills the table and then the list. Callers pass a code to
 * GetErrorObjectForCode, which falls back to a generic unexpected-error record for codes missing
 * from the table. IsErrorCodeDefined and IsErrorCodeDefinedInGracefulExitList test membership in
 * the table and the list. Three help links are read from application settings during construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Configuration;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Singleton controller used to get the installation error information from the error constant class
    /// </summary>
    class InstallationErrorsController
    {
        #region Variables

        /// <summary>
        /// Help link used by most table entries. Nothing in this class replaces the brace-delimited
        /// placeholder, so callers receive the link with the placeholder still in it.
        /// </summary>
        public const string FAQ_INSTALL_DOTNET_ERRORS_URL = "http://support.example/support/in-product/install-dotnet-errors/?tmSrc=qs&pf=w&type={sku#}";
        /// <summary>
        /// Used by a single table entry, the one stored under ErrorCodeConstants.Fail.
        /// </summary>
        public const string FAQ_CONFIGURATION_ERROR_URL = "http://support.example/support/in-product/install-configuration-error/?tmSrc=qs&pf=w&type={sku#}";
        /// <summary>
        /// Link given to the fallback record that GetErrorObjectForCode builds for codes missing
        /// from the table. The stored UnexpectedError entry has the same texts but uses
        /// FAQ_INSTALL_DOTNET_ERRORS_URL instead.
        /// </summary>
        public const string FAQ_UNEXPECTED_ERROR_URL = "http://support.example/support/in-product/install-unexpected-error/?tmSrc=qs&pf=w&type={sku#}";
        /// <summary>
        /// Keyed by the numeric value of each ErrorCodeConstants member. InitializeErrorDictionary
        /// fills it once in the constructor. After that it is only read: by lookup, by the
        /// membership test and by the trace dump.
        /// </summary>
        private Dictionary<uint, InstallationError> m_errorsDictionary = new Dictionary<uint, InstallationError>();
        /// <summary>
        /// Marked volatile so that a thread which finds a non-null reference in the unlocked first
        /// check also sees the constructor's writes to the table and the list.
        /// </summary>
        private static volatile InstallationErrorsController s_instance;
        /// <summary>
        /// Static, but assigned by the instance constructor when the singleton is first built, so
        /// any value set earlier is overwritten. Each one feeds the help link of one entry: this
        /// one goes to AnotherInstallAlreadyInProgress, FAQ_DisableAntiVirus to AntiVirusLocksFile,
        /// and FAQ_InstallationHardDiskRemoved to DiskremovedError.
        /// </summary>
        public static string FAQ_MultipleInstallations { get; set; }
        public static string FAQ_DisableAntiVirus { get; set; }
        public static string FAQ_InstallationHardDiskRemoved { get; set; }
        /// <summary>
        /// Read by IsErrorCodeDefinedInGracefulExitList. It is assigned in the constructor, so it
        /// is never null once ControllerInstance has returned.
        /// </summary>
        private List<uint> GracefulExitErrorCode { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Private, so the only instance comes from ControllerInstance. The table and the list are
        /// built independently of each other. Both must be built here because the lookup methods
        /// use them without null checks; an unset list would make
        /// IsErrorCodeDefinedInGracefulExitList throw.
        /// </summary>
        private InstallationErrorsController()
        {
            InitializeErrorDictionary();
            InitializeGracefulExitErrorCodeList();
        }

        private void InitializeGracefulExitErrorCodeList()
        {
            // The three codes here are exactly the three table entries whose help links come from
            // application settings rather than from the URL constants.
            GracefulExitErrorCode = new List<uint>()
            {
                (uint)ErrorCodeConstants.DiskremovedError,
                (uint)ErrorCodeConstants.AnotherInstallAlreadyInProgress,
                (uint)ErrorCodeConstants.AntiVirusLocksFile            
            };
        }

        /// <summary>
        /// Singleton instance of the controller.
        /// </summary>
        public static InstallationErrorsController ControllerInstance
        {
            get
            {
                // The first, unlocked check skips the lock once the instance exists. The second
                // check inside the lock stops two threads that both saw null from each building an
                // instance, which would re-read the settings and replace the shared static link
                // properties.
                if (s_instance == null)
                {
                    lock (m_syncRoot)
                    {
                        if (s_instance == null)
                            s_instance = new InstallationErrorsController();
                    }
                }

                return s_instance;
            }
        }

        /// <summary>
        /// Initializes error code dictionary from all error constant classes
        /// </summary>
        private void InitializeErrorDictionary()
        {
            // AppSettings returns null for a key that is absent from the config file. The
            // following lines turn that null into an empty string, so none of the entries built
            // below is given a null link.
            FAQ_MultipleInstallations = ConfigurationManager.AppSettings["FAQ_MultipleInstallations"];
            FAQ_DisableAntiVirus = ConfigurationManager.AppSettings["FAQ_DisableAntiVirus"];
            FAQ_InstallationHardDiskRemoved = ConfigurationManager.AppSettings["FAQ_InstallationHardDiskRemoved"];

            FAQ_MultipleInstallations   = FAQ_MultipleInstallations == null ? String.Empty : FAQ_MultipleInstallations;
            FAQ_DisableAntiVirus        = FAQ_DisableAntiVirus == null ? String.Empty : FAQ_DisableAntiVirus;
            FAQ_InstallationHardDiskRemoved = FAQ_InstallationHardDiskRemoved == null ? String.Empty : FAQ_InstallationHardDiskRemoved;

            // All entries are added one after another inside a single try. If a code is already
            // present, Dictionary.Add throws ArgumentException and the catch handles it. The
            // entries before the repeated code stay in the table, the entries after it are never
            // added, and construction still completes.
            try
            { 
                //Add Error Code 1101               
                InstallationError errorObject1101 = new InstallationError((uint)ErrorCodeConstants.ErrorReadingFile, 
                    "Error reading from file", "The Windows Installer can’t open the file. Delete the temporary files on your computer, and then install TurboTax.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                // The same code is passed both as the dictionary key and as the record's first
                // constructor argument. Callers therefore get back a record built for the code
                // they asked for.
                m_errorsDictionary.Add((uint)ErrorCodeConstants.ErrorReadingFile, errorObject1101); 
               
                //Add Error Code 1303
                InstallationError errorObject1303 = new InstallationError((uint)ErrorCodeConstants.AccessDenied, 
                    "Installer doesn’t have permission", "The Windows Installer has insufficient privileges to access the folder. Install TurboTax again, and select a different installation folder.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.AccessDenied, errorObject1303);
                
                //Add Error Code 1306 
                InstallationError errorObject1306 = new InstallationError((uint)ErrorCodeConstants.FileInUse, 
                    "File is in use", "One or more files are being used by other applications. Close all applications and browser windows, and then install TurboTax.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.FileInUse, errorObject1306);
                
                //Add Error Code 1307
                InstallationError errorObject1307 = new InstallationError((uint)ErrorCodeConstants.NotEnoughDiskSpace, 
                    "Not enough disk space", "There’s not enough disk space to continue installation. Free up some disk space, and then install TurboTax.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.NotEnoughDiskSpace, errorObject1307);
                
                //Add Error Code 1310
                InstallationError errorObject1310 = new InstallationError((uint)ErrorCodeConstants.ErrorWritingToFile,
                    "Error writing to file", "The Windows Installer cannot create the file <file>. Install TurboTax again, and select a different installation folder.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.ErrorWritingToFile, errorObject1310);
                
                //Add Error Code 1312                
                InstallationError errorObject1312 = new InstallationError((uint)ErrorCodeConstants.CanNotCreateFolder1312, 
                    "Can’t create folder", "The Windows Installer can’t create the folder, because a folder with this name already exists. Install TurboTax again, and select a different installation folder.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                // CanNotCreateFolder1312 and CanNotCreateFolder1317 share the same title and
                // details text. They are separate keys, so each one still has its own entry.
                m_errorsDictionary.Add((uint)ErrorCodeConstants.CanNotCreateFolder1312, errorObject1312);
                
                //Add Error Code 1315
                InstallationError errorObject1315 = new InstallationError((uint)ErrorCodeConstants.CanNotWriteToFolder1315, 
                    "Can’t write to folder", "The Windows Installer cannot write to a folder. Install TurboTax again, and select a different installation folder.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.CanNotWriteToFolder1315, errorObject1315);
                
                //Add Error Code 1317
                InstallationError errorObject1317 = new InstallationError((uint)ErrorCodeConstants.CanNotCreateFolder1317, 
                    "Can’t create folder", "The Windows Installer can’t create the folder, because a folder with this name already exists. Install TurboTax again, and select a different installation folder.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.CanNotCreateFolder1317, errorObject1317);
                
                //Add Error Code 1320
                InstallationError errorObject1320 = new InstallationError((uint)ErrorCodeConstants.PathTooLong, 
                    "Installation path is too long", "The path is too long. Install TurboTax again, and select C:\\Program Files for the installation folder.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.PathTooLong, errorObject1320);
                
                //Add Error Code 1321
                InstallationError errorObject1321 = new InstallationError((uint)ErrorCodeConstants.InstallerRunOutOfPrivileges,
                    "Installer doesn’t have permission", "The Windows Installer has insufficient privileges to modify the file. Log in as a computer administrator, and then install TurboTax.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.InstallerRunOutOfPrivileges, errorObject1321);
                
                //Add Error Code 1324
                InstallationError errorObject1324 = new InstallationError((uint)ErrorCodeConstants.FolderHasInvalidCharacter, 
                    "Invalid character", "The folder <folder path> contains one or more of these invalid characters: / \\ : * ? \" < > |. Rename the folder, and then install TurboTax.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.FolderHasInvalidCharacter, errorObject1324);

                //Add Error Code 1327
                InstallationError errorObject1327 = new InstallationError((uint)ErrorCodeConstants.DiskremovedError, 
                    "Invalid drive", "Turbo Tax seemed to be earlier installed on a drive which does not exist. Please completely uninstall TurboTax and Install again. ", FAQ_InstallationHardDiskRemoved);
                // This entry's link comes from the FAQ_InstallationHardDiskRemoved setting. When
                // that setting is missing from the config file, the link is an empty string rather
                // than null.
                m_errorsDictionary.Add((uint)ErrorCodeConstants.DiskremovedError, errorObject1327);

                //Add Error Code 1328                
                InstallationError errorObject1328 = new InstallationError((uint)ErrorCodeConstants.UnableToApplyUpdate, 
                    "Cannot apply update", "The Windows Installer cannot update the file.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.UnableToApplyUpdate, errorObject1328);
                
                //Add Error Code 1330                
                InstallationError errorObject1330 = new InstallationError((uint)ErrorCodeConstants.InvalidSignature, 
                    "Invalid signature", "A required file cannot be installed due to an invalid digital signature.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.InvalidSignature, errorObject1330);
                
                //Add Error Code 1401
                InstallationError errorObject1401 = new InstallationError((uint)ErrorCodeConstants.CouldntCreateKey, 
                    "Could not create key", "Windows Installer could not create an entry in your system registry.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.CouldntCreateKey, errorObject1401);
                
                //Add Error Code 1406
                InstallationError errorObject1406 = new InstallationError((uint)ErrorCodeConstants.RegCouldntWriteValueToKey, 
                    "Could not write value to key", "The Windows Installer could not record a value in your system registry.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.RegCouldntWriteValueToKey, errorObject1406);
                
                //Add Error Code 1500
                InstallationError errorObject1500 = new InstallationError((uint)ErrorCodeConstants.AnotherInstallInProgress, 
                    "Another installation is in progress", "Complete the first installation, and then install TurboTax.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                // AnotherInstallInProgress and AnotherInstallAlreadyInProgress are different keys
                // with different texts and links. Only AnotherInstallAlreadyInProgress is in the
                // graceful-exit list.
                m_errorsDictionary.Add((uint)ErrorCodeConstants.AnotherInstallInProgress, errorObject1500);
                
                //Add Error Code 1601 
                InstallationError errorObject1601 = new InstallationError((uint)ErrorCodeConstants.Windows_InstallerNotAccessible, 
                    "Windows Installer is not accessible", "Oops!  The TurboTax installation hit a snag.\n\nNo worries.  It's probably just a \"glitch\"(we know, computers can be dumb).  Try Again and we'll see if we can fix the problem.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                // Windows_InstallerNotAccessible, Fatal_Error_During_Installing and
                // ActionNotImplemented share the same retry-style details text. Only their titles
                // differ.
                m_errorsDictionary.Add((uint)ErrorCodeConstants.Windows_InstallerNotAccessible, errorObject1601);
                
                //Add Error Code 1603                
                InstallationError errorObject1603 = new InstallationError((uint)ErrorCodeConstants.Fatal_Error_During_Installing, 
                    "Windows Installer error", "Oops!  The TurboTax installation hit a snag.\n\nNo worries.  It's probably just a \"glitch\"(we know, computers can be dumb).  Try Again and we'll see if we can fix the problem.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.Fatal_Error_During_Installing, errorObject1603);
                
                //Add Error Code 1605
                InstallationError errorObject1605 = new InstallationError((uint)ErrorCodeConstants.ActionNotImplemented, 
                    "Windows Installer error", "Oops!  The TurboTax installation hit a snag.\n\nNo worries.  It's probably just a \"glitch\"(we know, computers can be dumb).  Try Again and we'll see if we can fix the problem.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.ActionNotImplemented, errorObject1605);
                
                //Add Error Code 1618 
                InstallationError errorObject1618 = new InstallationError((uint)ErrorCodeConstants.AnotherInstallAlreadyInProgress, 
                    "Another installation is already in progress ", "Another installation is already in progress. Complete that installation before proceeding with this install. ", FAQ_MultipleInstallations);
                // The link for this entry is taken from the FAQ_MultipleInstallations setting.
                m_errorsDictionary.Add((uint)ErrorCodeConstants.AnotherInstallAlreadyInProgress, errorObject1618);
                
                //Add Error Code 1631                
                InstallationError errorObject1631 = new InstallationError((uint)ErrorCodeConstants.ServiceParticipateIsDisable, 
                    "Windows Installer failed to start", "The Windows Installer did not start.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.ServiceParticipateIsDisable, errorObject1631);
     
                //Add Error Code 1638 
                InstallationError errorObject1638 = new InstallationError((uint)ErrorCodeConstants.AnotherVersionInstalled, 
                    "Another version of TurboTax 2018 is already installed", "TurboTax 2018 tax software is already installed on your computer. Use Add/Remove Programs on the Control Panel to remove it, and then install this version of TurboTax.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.AnotherVersionInstalled, errorObject1638);
                
                //Add Error Code 2203                
                InstallationError errorObject2203 = new InstallationError((uint)ErrorCodeConstants.AntiVirusLocksFile, 
                    "Antivirus interferring with Installation", "Antivirus, backup, or other security software might be causing this error. Please disable them momentarily and try again. ", FAQ_DisableAntiVirus);
                // The link for this entry is taken from the FAQ_DisableAntiVirus setting. This
                // code is also in the graceful-exit list.
                m_errorsDictionary.Add((uint)ErrorCodeConstants.AntiVirusLocksFile, errorObject2203);
                
                //Add Error Code 2318                
                InstallationError errorObject2318 = new InstallationError((uint)ErrorCodeConstants.UnableFindWi,
                    "Unable to find Windows Installer file", "TurboTax 2018 tax software is unable to locate an installer file in which to process.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.UnableFindWi, errorObject2318);

                //Add error code 32767
                InstallationError errorObject32767 = new InstallationError((uint)ErrorCodeConstants.Fail,
                   "Failed to verify installed files' signature", "TurboTax 2018 installer failed to verify installed files' signature. If the installation rollback does not complete, use Add/Remove Programs on the Control Panel to remove TurboTax.", FAQ_CONFIGURATION_ERROR_URL);
                m_errorsDictionary.Add((uint)ErrorCodeConstants.Fail, errorObject32767);

                //Add error code 65535                         
                InstallationError errorObject65535 = new InstallationError((uint)ErrorCodeConstants.UnexpectedError, 
                    "Unexpected error", "Installation cannot continue due to an unexpected Windows Installer error.", FAQ_INSTALL_DOTNET_ERRORS_URL);
                // This stored entry has the same title and details as the fallback built in
                // GetErrorObjectForCode. Looking up UnexpectedError therefore returns this record,
                // with the FAQ_INSTALL_DOTNET_ERRORS_URL link, not the fallback's link.
                m_errorsDictionary.Add((uint)ErrorCodeConstants.UnexpectedError, errorObject65535);
                
                // This is the only entry given an empty literal as its link instead of a URL
                // constant or a settings value.
                InstallationError errorObject1719 = new InstallationError((uint)ErrorCodeConstants.WiNotAccesible, 
                    "The Windows Installer Service could not be accessed", "Unable to continue the Process.Please Reboot the System and Try again", "");
                m_errorsDictionary.Add((uint)ErrorCodeConstants.WiNotAccesible, errorObject1719);
            }
            catch (ArgumentException exception)
            {
                // Only ArgumentException from Dictionary.Add is caught here. The message goes to
                // the Trace listeners, and the table keeps whatever entries were added before the
                // failure.
                Trace.WriteLine(String.Format(String.Empty +
                    "Error code already added to the Error code dictionary" + exception, new object[] { }));
            }
        }
        #endregion

        #region Utility
        /// <summary>
        /// Method to trace the error constant dictionary key and description pairs
        /// </summary>
        public void printAllErrorsToConsole()
        {
            // Dictionary enumeration order is not guaranteed, so the lines may not follow the
            // insertion order above. The output goes to Trace listeners, not straight to the
            // console.
            foreach (InstallationError value in m_errorsDictionary.Values)
            {
                Trace.WriteLine(String.Format(String.Empty + "{0} : {1} ********* Details {2}, URL Link {3}",
                    new object[] { value.ErrorCode, value.ErrorDescription, value.ErrorDetails, value.ErrorSolutionURL }));
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Method to get the Error constant dictionary key and description pairs
        /// </summary>
        /// <returns>Description Constant string associated to the error code</returns>
        public InstallationError GetErrorObjectForCode(uint code)
        {
            // A known code returns the stored record, so repeated calls for it share one object.
            // An unknown code gets a new record on each call, built from that code, the generic
            // title and details, and FAQ_UNEXPECTED_ERROR_URL.
            InstallationError errorObject = null;
            if (!m_errorsDictionary.TryGetValue(code, out errorObject))
            {
                // The fallback record is never stored. IsErrorCodeDefined still returns false for
                // the same code after this call.
                errorObject = new InstallationError(code, "Unexpected error", "Installation cannot continue due to an unexpected Windows Installer error.", FAQ_UNEXPECTED_ERROR_URL);
            }
            return errorObject;
        }

        /// <summary>
        /// Because GetErrorObjectForCode never returns null, this check is how a caller tells a
        /// specific table entry apart from the generic fallback.
        /// </summary>
        public bool IsErrorCodeDefined(uint code)
        {
            return m_errorsDictionary.ContainsKey(code);
        }

        public bool IsErrorCodeDefinedInGracefulExitList(uint code)
        {
            // Tests only the three codes set in InitializeGracefulExitErrorCodeList, independently
            // of the table contents.
            return GracefulExitErrorCode.Contains(code);
        }

        #endregion

        #region Private Members
        /// <summary>
        /// Static and initialized with the class, so it exists before the first ControllerInstance
        /// read that locks on it.
        /// </summary>
        private static object m_syncRoot = new Object();
        #endregion
    }
}
