using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.Bits;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.SharedDownloads;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Core.Specific.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Content;
using Intuit.Jalrato.Esd.WinClient.Api.Exceptions;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Content;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataConversion;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Updates;
using Intuit.Jalrato.Esd.Core.Specific.Logging;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
using Intuit.Jalrato.Esd.Client.Common.Configuration;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using Intuit.Jalrato.Esd.Core.Specific.Net;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
    /// <summary>
    /// Provides functionality to manage the automatic updating of software packages.
    /// </summary>
    public sealed class UpdateManagerModel
    {
        #region constants

        /// <summary>
        /// Number of one-second mutex waits CheckForUpdatesWorker makes before it gives up. The
        /// worker calls WaitOnMutex(1000) once per loop pass and rethrows the TimeoutException when
        /// its counter reaches this value. This is a mutable internal static rather than a const,
        /// so any code in the assembly that changes it affects every instance from then on.
        /// </summary>
        internal static int CHECK_FOR_UPDATES_WORKER_TIMEOUT = 300; //About 5 minutes

        /// <summary>
        /// Help is extracted into a subfolder with this name under the application's persistent
        /// store directory. Topic pages are then looked up under its Files subfolder as
        /// Files\&lt;topicId&gt;.htm.
        /// </summary>
        private const string HELP_DIRECTORY_NAME = "Help";
        /// <summary>
        /// Marker file inside the help folder that holds the assembly version string the help was
        /// extracted for. IsHelpCurrent compares its whole text to CurrentHelpVersion.
        /// WriteCurrentHelpToDisk writes it last, so a partial extraction is never taken as
        /// current.
        /// </summary>
        private const string HELP_VERSION_FILE_NAME = "HelpVersion.txt";
        /// <summary>
        /// Manifest resource name of the zip embedded in the executing assembly. ExtractHelpFiles
        /// opens it with GetManifestResourceStream, so this must match the embedded resource name
        /// exactly.
        /// </summary>
        private const string HELP_RESOURCE_NAME = "Intuit.Jalrato.Esd.WinClient.Api.HtmlHelp.zip";

        #endregion

        #region private fields

        /// <summary>
        /// Static logger shared by every instance and by the static members. Each public member
        /// logs its entry with Method and logs any failure with Error before rethrowing.
        /// </summary>
        private static ApiLogger mLog = ApiLogger.GetInstance(MethodInfo.GetCurrentMethod().DeclaringType);

        private string mApplicationId;
        /// <summary>
        /// Component identifiers this instance is restricted to. Null means no restriction, so
        /// GetAssociatedDeliveryTargets includes every enabled component. A non-null collection
        /// keeps only the enabled components whose identifiers it contains, so an empty collection
        /// keeps none.
        /// </summary>
        private StringCollection mComponentIds;
        /// <summary>
        /// When true, the application itself is left out of the delivery targets, so only the
        /// selected components are queried, checked, downloaded and installed.
        /// </summary>
        private bool mExcludeApplication;
        /// <summary>
        /// Installers whose install reported ApplicationRestart while no computer restart had yet
        /// been recorded in that run. InstallUpdatesWorker appends to this list, and
        /// RestartApplications restarts each entry and then empties it. Entries accumulate across
        /// install runs until RestartApplications is called.
        /// </summary>
        private List<Installer> mInstallersRequiringApplicationRestart = new List<Installer>();

        /// <summary>
        /// True from the moment an async worker is started until its finally block runs. It is read
        /// and written only under mIsBusyLock. Each Async starter throws InvalidOperationException
        /// while it is set, so one instance runs at most one check, download or install at a time.
        /// </summary>
        private bool mIsBusy;
        private object mIsBusyLock = new Object();

        /// <summary>
        /// Manual-reset cancel signal: CancelAsync sets it, each Async starter resets it, and
        /// workers poll it with WaitOne(0) between steps. mCancelSyncRoot guards it together with
        /// OnCancelAsync, so a cancel request is either seen before a package or installer starts
        /// or forwarded to that package's own CancelAsync.
        /// </summary>
        private ManualResetEvent mCancelCurrentAction = new ManualResetEvent(false);
        private object mCancelSyncRoot = new object();

        /// <summary>
        /// Manual-reset pause signal, set by PauseInstallAsync and cleared by ResumeInstallAsync.
        /// Unlike the cancel signal, no starter resets it, so a pause stays in force for installers
        /// started later. mPauseSyncRoot guards it together with OnPauseAsync and OnResumeAsync.
        /// </summary>
        private ManualResetEvent mPauseCurrentAction = new ManualResetEvent(false);
        private object mPauseSyncRoot = new object();

        /// <summary>
        /// Result of the last server fetch in GetLatestMessages: false after a
        /// NetworkCommunicationException, true after a success. It starts true and is passed to
        /// each installer's DownloadPreInstallationFiles during a check.
        /// </summary>
        private bool mInternetIsAvailable = true;

        #endregion

        #region constructors

        /// <summary>
        /// Creates an instance which provides support for tasks associated with all updates and components that have been packaged for the application.
        /// </summary>
        /// <param name="applicationId">The identifier of the application.</param>
        /// <exception cref="ArgumentNullException"><paramref name="applicationId"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="applicationId"/> is an empty string.</exception>
        /// <exception cref="ApplicationNotRegisteredException">The application identified by <paramref name="applicationId"/> is not registered.</exception>
        public UpdateManagerModel(string applicationId)
        {
            // Every constructor and public member follows one pattern. It logs the call,
            // validates, does the work, and on failure logs the exception. It then rethrows the
            // exception unchanged if it is a BaseException, or otherwise wraps it in a
            // GeneralException that keeps the original as the inner exception.
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), applicationId);

                ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

                // Registration is checked against the stored application descriptors before the
                // identifier is kept, so an instance can only be created for a registered
                // application.
                if (!ApplicationDescriptor.IsRegistered(applicationId))
                {
                    throw new ApplicationNotRegisteredException(applicationId);
                }

                // No component list, and mExcludeApplication stays false: this instance covers the
                // application and every enabled component.
                mApplicationId = applicationId;
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                // Exceptions that are not BaseException reach the caller wrapped in a
                // GeneralException. This includes any framework exception raised while validating
                // or looking up registration. Library exceptions such as
                // ApplicationNotRegisteredException pass through exactly as thrown.
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Creates an instance which provides support for tasks associated with a single component that has been packaged for the application.
        /// </summary>
        /// <param name="applicationId">The identifier of the application.</param>
        /// <param name="componentId">The identifier of the component.</param>
        /// <exception cref="ArgumentNullException"><paramref name="applicationId"/> is null.
        /// <para>--or--</para>
        /// <para><paramref name="componentId"/> is null.</para>
        /// </exception>
        /// <exception cref="ArgumentException"><paramref name="applicationId"/> is an empty string.
        /// <para>--or--</para>
        /// <para><paramref name="componentId"/> is an empty string.</para>
        /// </exception>
        /// <exception cref="ApplicationNotRegisteredException">The application identified by <paramref name="applicationId"/> is not registered.</exception>
        /// <exception cref="ComponentNotRegisteredException">The application identified by <paramref name="applicationId"/> does not have a component registered with <paramref name="componentId"/>.</exception>
        public UpdateManagerModel(string applicationId, string componentId)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), applicationId, componentId);

                ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
                ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

                if (!ApplicationDescriptor.IsRegistered(applicationId))
                {
                    throw new ApplicationNotRegisteredException(applicationId);
                }

                if (!ComponentDescriptor.IsRegistered(applicationId, componentId))
                {
                    throw new ComponentNotRegisteredException(applicationId, componentId);
                }

                mApplicationId = applicationId;
                // A one-element list, together with mExcludeApplication set to true, narrows every
                // later target lookup to this single component. If that component is later
                // disabled, the target list is empty, and the query members return empty results
                // or do nothing.
                mComponentIds = new StringCollection();
                mComponentIds.Add(componentId);
                mExcludeApplication = true;
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Creates an instance which provides support for tasks associated with the specified components and the application.
        /// </summary>
        /// <param name="applicationId">The identifier of the application.</param>
        /// <param name="componentIds">The identifiers of the components.</param>
        /// <exception cref="ArgumentNullException"><paramref name="applicationId"/> is null.
        /// <para>--or--</para>
        /// <para>A string in <paramref name="componentIds"/> is null.</para>
        /// </exception>
        /// <exception cref="ArgumentException"><paramref name="applicationId"/> is an empty string.
        /// <para>--or--</para>
        /// <para>A string in <paramref name="componentIds"/> is an empty string.</para>
        /// </exception>
        /// <exception cref="ApplicationNotRegisteredException">The application identified by <paramref name="applicationId"/> is not registered.</exception>
        /// <exception cref="ComponentNotRegisteredException">The application identified by <paramref name="applicationId"/> does not have a component registered with a componentId in <paramref name="componentIds"/>.</exception>
        public UpdateManagerModel(string applicationId, StringCollection componentIds)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), applicationId, componentIds);

                ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

                if (!ApplicationDescriptor.IsRegistered(applicationId))
                {
                    throw new ApplicationNotRegisteredException(applicationId);
                }

                mApplicationId = applicationId;
                // A null componentIds leaves mComponentIds null, which means the application plus
                // every enabled component. A non-null but empty collection produces an empty
                // restriction list, so only the application remains a target.
                if (componentIds != null)
                {
                    mComponentIds = new StringCollection();
                    // Each identifier is validated and checked for registration in order. The
                    // first bad one throws, and the constructor fails with it.
                    foreach (string componentId in componentIds)
                    {
                        ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

                        if (!ComponentDescriptor.IsRegistered(applicationId, componentId))
                        {
                            throw new ComponentNotRegisteredException(applicationId, componentId);
                        }

                        mComponentIds.Add(componentId);
                    }
                }
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Creates an instance which provides support for tasks associated with the specified components and (optionally) the application.
        /// </summary>
        /// <param name="applicationId">The identifier of the application.</param>
        /// <param name="componentIds">The identifiers of the components.</param>
        /// <param name="excludeApplication">If <b>true</b>, exclude the application and include only the specified components; otherwise, include both the specified components and the application.</param>
        /// <exception cref="ArgumentNullException"><paramref name="applicationId"/> is null.
        /// <para>--or--</para>
        /// <para>A string in <paramref name="componentIds"/> is null.</para>
        /// </exception>
        /// <exception cref="System.ArgumentException"><paramref name="applicationId"/> is an empty string.
        /// <para>--or--</para>
        /// <para>A string in <paramref name="componentIds"/> is an empty string.</para>
        /// </exception>
        /// <exception cref="ApplicationNotRegisteredException">The application identified by <paramref name="applicationId"/> is not registered.</exception>
        /// <exception cref="ComponentNotRegisteredException">The application identified by <paramref name="applicationId"/> does not have a component registered with a componentId in <paramref name="componentIds"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="componentIds"/> is empty and <paramref name="excludeApplication"/> is <b>true</b>.</exception>
        public UpdateManagerModel(string applicationId, StringCollection componentIds, bool excludeApplication)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), applicationId, componentIds, excludeApplication);

                ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

                if (!ApplicationDescriptor.IsRegistered(applicationId))
                {
                    throw new ApplicationNotRegisteredException(applicationId);
                }

                mApplicationId = applicationId;
                if (componentIds != null)
                {
                    // Excluding the application with an empty component list would leave no
                    // targets at all, so that combination is refused. A null componentIds with
                    // excludeApplication true is not refused: mComponentIds stays null, so the
                    // targets are every enabled component without the application.
                    if (componentIds.Count == 0 && excludeApplication)
                    {
                        // This is thrown inside the try, so like other non-BaseException errors it
                        // reaches the caller wrapped in a GeneralException whose inner exception
                        // is this ArgumentException.
                        throw new ArgumentException("Cannot exclude the application when no components are specified.",
                                                    "excludeApplication");
                    }

                    mComponentIds = new StringCollection();
                    foreach (string componentId in componentIds)
                    {
                        ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

                        if (!ComponentDescriptor.IsRegistered(applicationId, componentId))
                        {
                            throw new ComponentNotRegisteredException(applicationId, componentId);
                        }

                        mComponentIds.Add(componentId);
                    }
                }
                // This is assigned after the loop, so when the component list is null this flag
                // alone decides whether the application is a target.
                mExcludeApplication = excludeApplication;
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Factory used for the reachability probe in GetDeliveryPackages. It is internal and
        /// settable, so another factory can be supplied; when none has been set, GetHttpClient
        /// installs the default one.
        /// </summary>
        internal IHttpClientFactory HttpClientFactory { get; set; }

        /// <summary>
        /// Creates a client that carries the update user-agent text. The default factory is created
        /// lazily on the first call and then kept in HttpClientFactory for later calls.
        /// </summary>
        private HttpClientBase GetHttpClient()
        {
            if(HttpClientFactory == null)
                HttpClientFactory = new HttpClientFactory();

            return HttpClientFactory.CreateHttpClient(
                NetworkUtilities.GetAlsaRiorUserAgentText());
        }

        #endregion
        #region properties

        /// <summary>
        /// Gets the identifier of the application.
        /// </summary>
        public string ApplicationId
        {
            get
            {
                mLog.Method(MethodBase.GetCurrentMethod());

                return mApplicationId;
            }
        }

        /// <summary>
        /// Gets the identifiers of the components to which actions are restricted for this instance.
        /// </summary>
        /// <remarks>
        /// <para>If <b>null</b>, updates related to all components and the application will be provided..</para>
        /// <para>If not <b>null</b>, only updates for the application and components matching the identifiers within the collection will be provided.</para>
        /// </remarks>
        public ReadOnlyCollection<string> ComponentIds
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());

                    // Returns a new read-only copy on every call, so callers cannot change the
                    // internal restriction list. Null is passed through to signal that there is no
                    // restriction.
                    if (mComponentIds != null)
                    {
                        Collection<string> components = new Collection<string>();
                        foreach (string cid in mComponentIds)
                        {
                            components.Add(cid);
                        }
                        return new ReadOnlyCollection<string>(components);
                    }
                    else
                    {
                        return null;
                    }
                }
                #region exception handling
                catch (Exception ex)
                {
                    mLog.Error(ex);
                    if (ex is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(ex.Message, ex);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Gets a flag indicating whether to exclude the application from activity retrieved by this instance.
        /// </summary>
        /// <remarks>
        /// <para>If <b>true</b>, only activity for the specified components will be provided.</para>
        /// <para>If <b>false</b>, activity for the specified components and the application will be provided if no components are specified; else, activity for the application and all components will be provided.</para>
        /// </remarks>
        public bool ExcludeApplication
        {
            get
            {
                mLog.Method(MethodBase.GetCurrentMethod());

                return mExcludeApplication;
            }
        }

        #endregion
        #region methods

        /// <summary>
        /// Gets a flag indicating whether there are updates available for download or installation.
        /// </summary>
        /// <param name="downloadRequired">Returns <b>true</b> if any available updates have yet to be downloaded; otherwise, returns <b>false</b>.</param>
        /// <returns>Returns <b>true</b> if there are currently updates available; otherwise, returns <b>false</b>.</returns>
        public bool AreUpdatesAvailable(out bool downloadRequired)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod());

                bool updatesAvailable;

                // downloadRequired is true when at least one available package has not reached
                // DownloadCompleted. With no available updates, both results are false.
                updatesAvailable = DetermineIfUpdatesAreAvailable(out downloadRequired);

                mLog.Debug("AreUpdatesAvailable = " + updatesAvailable);
                mLog.Debug("DownloadRequired = " + downloadRequired);

                return updatesAvailable;
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Gets an array of available update packages.
        /// </summary>
        /// <returns>An array of <see cref="UpdatePackage"/> objects.</returns>
        public Collection<UpdatePackage> GetAvailableUpdates()
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod());

                // Passing true leaves out packages whose licence agreement must be shown but
                // cannot be read. The internal pre-download path in GetApplicableUpdates passes
                // false and keeps them.
                Collection<UpdatePackage> updates = DoGetAvailableUpdates(true);

                mLog.Debug("Returning " + updates.Count + " available updates");

                return updates;
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Gets a flag indicating whether there are startup updates available for download or installation.
        /// </summary>
        /// <returns>Returns <b>true</b> if there are currently startup updates available; otherwise, returns <b>false</b>.</returns>
        public bool AreStartupUpdatesAvailable
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());

                    // Each read runs the whole startup-update filter, including database and
                    // stored-package lookups. Repeated reads therefore cost real work and can give
                    // different answers as stored state changes.
                    bool updatesAvailable = DoGetAvailableStartupUpdates(true).Count > 0;
                    mLog.Debug("AreStartupUpdatesAvailable = " + updatesAvailable);

                    return updatesAvailable;
                }
                #region exception handling
                catch (Exception ex)
                {
                    mLog.Error(ex);
                    if (ex is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(ex.Message, ex);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Gets an array of available update packages that have been flagged as startup updates.
        /// </summary>
        /// <returns>An array of <see cref="UpdatePackage"/> objects.</returns>
        /// <remarks>See the "AreStartupUpdatesAvailable" remarks for more information.</remarks>
        public Collection<UpdatePackage> GetAvailableStartupUpdates()
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod());

                Collection<UpdatePackage> updates = DoGetAvailableStartupUpdates(true);

                mLog.Debug("Returning " + updates.Count + " startup updates");

                return updates;
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Gets an absolute Uri for the specified help topicId.
        /// </summary>
        /// <param name="topicId">The help topic to retrieve a Uri for.</param>
        /// <returns>The <see cref="Uri"/> of the help topicId file, or null if the topic is not found.</returns>
        public Uri GetHelpTopic(string topicId)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), topicId);

                ParamValidator.CheckIsNotNullOrEmptyString(topicId, "topicId");

                // Help lives in a Help folder inside the application's persistent store directory,
                // so each application gets its own copy of the rewritten pages.
                string applicationDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(mApplicationId);
                string helpDirectory = Path.Combine(applicationDirectory, HELP_DIRECTORY_NAME);
                // Help is rewritten only when the folder, its version file or a matching version
                // string is missing. The extraction cost is therefore paid once per assembly
                // version rather than on every topic lookup.
                if (!IsHelpCurrent(helpDirectory))
                {
                    WriteCurrentHelpToDisk(helpDirectory);
                }

                // A topic maps directly to a file name: for example, topicId "Install" resolves to
                // Help\Files\Install.htm. If a page was skipped during extraction, for instance
                // because its token replacement failed, the lookup returns null rather than
                // throwing.
                string helpTopicFile = Path.Combine(helpDirectory, String.Concat("Files\\", topicId, ".htm"));
                if (File.Exists(helpTopicFile))
                {
                    return new Uri(helpTopicFile);
                }
                else
                {
                    mLog.Debug(String.Format(CultureInfo.InvariantCulture, "Help topic not found: topicId '{0}', helpTopicFile '{1}'", topicId, helpTopicFile));
                    return null;
                }
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Returns true only when the help folder exists, it contains the version file, and that
        /// file's entire text equals the running assembly's version string. Any difference,
        /// including extra whitespace, forces extraction again.
        /// </summary>
        private bool IsHelpCurrent(string helpDirectory)
        {
            if (!Directory.Exists(helpDirectory))
            {
                return false;
            }

            string versionFilepath = Path.Combine(helpDirectory, HELP_VERSION_FILE_NAME);
            if (!File.Exists(versionFilepath))
            {
                return false;
            }

            string helpVersion = File.ReadAllText(versionFilepath);
            if (!helpVersion.Equals(CurrentHelpVersion))
            {
                return false;
            }

            return true;
        }

        private static string CurrentHelpVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// The order of steps matters. The version file is deleted before extraction and written
        /// only after ExtractHelpFiles returns, so if extraction throws, no version file remains
        /// and the next GetHelpTopic call extracts again. Existing files are overwritten, but files
        /// left over from an older help set are not removed.
        /// </summary>
        private void WriteCurrentHelpToDisk(string helpDirectory)
        {
            if (!Directory.Exists(helpDirectory))
            {
                ClientDirectoryUtilities.InitializeFileDirectory(helpDirectory);
            }

            string helpVersionFile = Path.Combine(helpDirectory, HELP_VERSION_FILE_NAME);
            if (File.Exists(helpVersionFile))
            {
                File.Delete(helpVersionFile);
            }

            ExtractHelpFiles(HELP_RESOURCE_NAME, helpDirectory);

            File.WriteAllText(helpVersionFile, CurrentHelpVersion);
        }

        /// <summary>
        /// Streams the embedded zip into helpDirectory one entry at a time. HTML pages are decoded,
        /// passed through ReplaceIfBlocks and then ReplaceVariableTokens using the application's
        /// descriptor, and encoded again. Every other file entry is copied byte for byte. Directory
        /// entries are skipped, because each file's folder is created on demand from that file's
        /// own path.
        /// </summary>
        private void ExtractHelpFiles(string helpResourceName, string helpDirectory)
        {
            int size;
            int bufferSize = 2048;
            byte[] buffer = new byte[bufferSize];
            Stream stream = null;
            ZipInputStream zipInputStream = null;
            ZipEntry entry = null;
            try
            {
                // The zip is compiled into this assembly, so the extracted help always matches the
                // assembly version recorded in the version file.
                stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(helpResourceName);

                zipInputStream = new ZipInputStream(stream);

                // The descriptor supplies every value substituted into the pages. It is loaded
                // once and shared by all pages in the zip.
                ApplicationDescriptor applicationDescriptor = ApplicationDescriptor.FromDatabase(mApplicationId);
                // When the stored descriptor has no display name, the installed product's display
                // name is used instead, so %DisplayName% tokens and DisplayName if-blocks see that
                // value. The change is made only on this in-memory descriptor.
                if (applicationDescriptor.DisplayName == null)
                {
                    applicationDescriptor.DisplayName = Esd.Core.Specific.Installation.InstalledProductInfoRetriever.GetInstalledProductDisplayName(mApplicationId);
                }

                // Matches a conditional opener such as <!-- ifdef DisplayName --> or <!-- ifndef
                // UpdateWebsiteUri -->. Group 1 is the directive and group 2 is the variable name,
                // made of word characters. Whitespace is optional everywhere except between the
                // directive and the name, where at least one whitespace character is required.
                Regex ifRegex = new Regex(@"<!--\s*(ifdef|ifndef)\s+(\w+)\s*-->", RegexOptions.Compiled | RegexOptions.Singleline);
                // Matches a closing <!-- endif --> marker with any surrounding whitespace.
                // ReplaceIfBlocks pairs each opener with the first of these markers that follows
                // it.
                Regex endifRegex = new Regex(@"<!--\s*endif\s*-->", RegexOptions.Compiled | RegexOptions.Singleline);
                // Matches a token between percent signs, for example %DisplayName%. The allowed
                // characters also include parentheses, commas, apostrophes and hyphens, so a call
                // such as %CheckForSolutionOnline(Show('a',-1))% is captured whole in group 1.
                // Spaces are not allowed, so percent signs separated by spaces never form a token.
                Regex variableRegex = new Regex(@"%([\w\(\),'-]+)%", RegexOptions.Compiled);

                Encoding encoding = Encoding.GetEncoding(1252); //ANSI-Latin1: Western European (Windows)

                // GetNextEntry positions the stream at the next entry's data. Each Read call below
                // then returns only that entry's bytes until it returns 0.
                while ((entry = zipInputStream.GetNextEntry()) != null)
                {
                    if (!entry.IsDirectory)
                    {
                        // Entry names are relative paths inside the zip, so combining them with
                        // helpDirectory reproduces the zip's folder layout under the help folder.
                        string filename = Path.Combine(helpDirectory, entry.Name);

                        DirectoryUtilities.CreateDirectoryIfMissing(Path.GetDirectoryName(filename), true);

                        // Only names ending in exactly ".htm" or ".html" are treated as templates,
                        // because EndsWith is case-sensitive here. An entry named PAGE.HTM, for
                        // example, is copied unchanged.
                        if (filename.EndsWith(".htm") ||
                            filename.EndsWith(".html"))
                        {
                            StringBuilder sb = new StringBuilder();
                            // Code page 1252 maps each byte to exactly one character. Decoding
                            // every 2048-byte chunk on its own and appending the results therefore
                            // gives the same text as decoding the whole file at once.
                            while ((size = zipInputStream.Read(buffer, 0, bufferSize)) > 0)
                            {
                                sb.Append(encoding.GetString(buffer, 0, size));
                            }

                            string cookedText;
                            try
                            {
                                // If-blocks are resolved before tokens. Tokens inside a dropped
                                // block are never evaluated and cannot fail, while tokens inside a
                                // kept block are replaced in the second pass.
                                cookedText = ReplaceIfBlocks(sb.ToString(), ifRegex, endifRegex, applicationDescriptor);
                                cookedText = ReplaceVariableTokens(cookedText, variableRegex, applicationDescriptor);
                            }
                            catch (Exception rethrow)
                            {
                                mLog.Error(String.Format(CultureInfo.InvariantCulture, "Failed to replace tokens in help file '{0}'.", filename), rethrow);
                                // The page is skipped rather than failing the whole extraction.
                                // The remaining entries are still processed, and any file with
                                // this name from an earlier extraction is left as it was.
                                continue;
                            }

                            // The page is written back with the same code page it was decoded
                            // with, and WriteAllBytes replaces any file already at that path.
                            File.WriteAllBytes(filename, encoding.GetBytes(cookedText.ToString()));
                        }
                        else
                        {
                            // FileMode.Create truncates an existing file, so non-template files
                            // such as images are always replaced with the zip's copy.
                            using (FileStream outStream = new FileStream(filename, FileMode.Create, FileAccess.Write))
                            {
                                while ((size = zipInputStream.Read(buffer, 0, bufferSize)) > 0)
                                {
                                    outStream.Write(buffer, 0, size);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Both streams are closed whether extraction finishes or throws. The help version
                // file is written by the caller, and only after a normal return.
                if (zipInputStream != null)
                {
                    zipInputStream.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// This method will replace all data placed in if blocks with the variable
        /// name for apps that support the variables.
        /// <para>
        /// See Help technical specification for information about technime and merge syntax.
        /// </para>
        /// 
        /// </summary>
        /// <remarks>
        /// Note: ifdef blocks will only evaluate to true if they fall into established true
        /// rules, otherwise they may be false. A grep/search and replace may be possible.
        /// </remarks>
        /// <param name="input">intput string.</param>
        /// <param name="ifRegex">regex for start token</param>
        /// <param name="endifRegex">The endif regex.</param>
        /// <param name="applicationDescriptor">The application descriptor.</param>
        private static string ReplaceIfBlocks(string input, Regex ifRegex, Regex endifRegex, ApplicationDescriptor applicationDescriptor)
        {
            // Walks the openers found in the original input and builds the output from three kinds
            // of pieces. Plain text between blocks is copied as is, the body of each block is kept
            // or dropped by EvaluateIfBlock, and the text after the last processed block is
            // appended at the end. The markers themselves never reach the output. For example,
            // "A<!-- ifdef DisplayName -->B<!-- endif -->C" becomes "ABC" when DisplayName is
            // non-empty and "AC" otherwise.
            int lastEndPosition = 0;
            StringBuilder output = new StringBuilder();
            MatchCollection matches = ifRegex.Matches(input);

            foreach (Match ifMatch in matches)
            {
                // Each opener is closed by the first endif found after it, so the block body is
                // everything between the end of the opener and the start of that endif.
                Match endifMatch = endifRegex.Match(input, ifMatch.Index + ifMatch.Length);
                // An opener with no endif after it stops the loop. The rest of the input from
                // lastEndPosition, including that opener, is then appended unchanged after the
                // loop.
                if (!endifMatch.Success)
                {
                    //break out so methods return what they have..
                    break;
                }

                // Copies the plain text between the end of the previous block and this opener.
                // lastEndPosition then moves past the endif, so the next copy starts after this
                // block.
                output.Append(input.Substring(lastEndPosition, ifMatch.Index - lastEndPosition));
                lastEndPosition = endifMatch.Index + endifMatch.Length;

                string ifType = ifMatch.Groups[1].Value;
                string ifVariableName = ifMatch.Groups[2].Value;
                // The body length is the endif's start minus the opener's end. For example, an
                // opener at index 10 with length 25 and an endif at index 60 give a body that
                // starts at index 35 and has length 25.
                string ifText = input.Substring(ifMatch.Index + ifMatch.Length, endifMatch.Index - ifMatch.Index - ifMatch.Length);

                // Each known name selects the descriptor value to test, and the EvaluateIfBlock
                // overload chosen depends on that value's type. Strings count as defined when
                // non-empty, Uris when non-null, and booleans when true.
                switch (ifVariableName)
                {
                    case "CustomerSupportPhoneNumber":
                        EvaluateIfBlock(ifType, applicationDescriptor.UXSettings.CustomerSupportPhoneNumber, ifText, output);
                        break;
                    case "UpdatesByMailPhoneNumber":
                        EvaluateIfBlock(ifType, applicationDescriptor.UXSettings.UpdatesByMailPhoneNumber, ifText, output);
                        break;
                    case "DisplayName":
                        EvaluateIfBlock(ifType, applicationDescriptor.DisplayName, ifText, output);
                        break;
                    case "ShortDisplayName":
                        EvaluateIfBlock(ifType, applicationDescriptor.ShortDisplayName, ifText, output);
                        break;
                    case "PrivacyStatementUri":
                        EvaluateIfBlock(ifType, applicationDescriptor.UXSettings.PrivacyStatementUri, ifText, output);
                        break;
                    case "CustomerSupportWebsiteUri":
                        EvaluateIfBlock(ifType, applicationDescriptor.UXSettings.CustomerSupportWebsiteUri, ifText, output);
                        break;
                    case "UpdatesByMailSupported":
                        EvaluateIfBlock(ifType, applicationDescriptor.UXSettings.UpdatesByMailSupported, ifText, output);
                        break;
                    case "UpdateWebsiteUri":
                        EvaluateIfBlock(ifType, applicationDescriptor.UXSettings.UpdateWebsiteUri, ifText, output);
                        break;
                    case "AskUserToCheckSupported":
                        EvaluateIfBlock(ifType, applicationDescriptor.UXSettings.IsAutomaticUpdateSettingSupported(AutomaticUpdateSetting.AskUserToCheck), ifText, output);
                        break;
                    case "AskUserToCheckFrequently":
                        // True only when AskUserToCheck is supported, MaxDaysBetweenServerChecks
                        // is set, and that maximum, as an integer, is at most the Frequently value
                        // of AskUserToCheckFrequency. A null maximum makes both this case and
                        // AskUserToCheckInfrequently false.
                        bool frequentlySupported = false;
                        if (applicationDescriptor.UXSettings.IsAutomaticUpdateSettingSupported(AutomaticUpdateSetting.AskUserToCheck))
                        {
                            if( applicationDescriptor.UXSettings.MaxDaysBetweenServerChecks != null
                                &&
                                (int)applicationDescriptor.UXSettings.MaxDaysBetweenServerChecks <= (int) AskUserToCheckFrequency.Frequently)
                            {
                                frequentlySupported = true;
                            }                                
                        }
                        
                        EvaluateIfBlock(ifType, frequentlySupported, ifText, output);
                        
                        break;
                    case "AskUserToCheckInfrequently":
                        // The complement of the Frequently case for a non-null maximum: true when
                        // AskUserToCheck is supported and the maximum is greater than the
                        // Frequently value.
                        bool infrequentlySupported = false;
                        if (applicationDescriptor.UXSettings.IsAutomaticUpdateSettingSupported(AutomaticUpdateSetting.AskUserToCheck))
                        {
                            if (applicationDescriptor.UXSettings.MaxDaysBetweenServerChecks != null
                                && (int)applicationDescriptor.UXSettings.MaxDaysBetweenServerChecks > (int)AskUserToCheckFrequency.Frequently)
                            {infrequentlySupported = true;}
                        }
                        EvaluateIfBlock(ifType, infrequentlySupported, ifText, output);
                        break;                    
                    case "AutoCheckSupported":
                        EvaluateIfBlock(ifType, applicationDescriptor.UXSettings.IsAutomaticUpdateSettingSupported(AutomaticUpdateSetting.AutoCheck), ifText, output);
                        break;
                    case "AutoInstallSupported":
                        EvaluateIfBlock(ifType, applicationDescriptor.UXSettings.IsAutomaticUpdateSettingSupported(AutomaticUpdateSetting.AutoInstall), ifText, output);
                        break;
                    case "SharedDownloadsFeatureEnabled":
                        EvaluateIfBlock(ifType, applicationDescriptor.SharedDownloadsFeatureEnabled, ifText, output);
                        break;
                    // Unknown names count as false. An ifdef block with an unrecognised name is
                    // therefore dropped, and an ifndef block with one is kept.
                    default:
                        EvaluateIfBlock(ifType, false, ifText, output);
                        break;
                }
            }

            // Appends everything after the last closed block. This is the whole input when no
            // opener matched or when the first opener had no endif.
            output.Append(input.Substring(lastEndPosition));

            return output.ToString();
        }

        /// <summary>
        /// Replaces the variable tokens with a values.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="variableRegex">The variable regex.</param>
        /// <param name="applicationDescriptor">The application descriptor.</param>
        private static string ReplaceVariableTokens(string input, Regex variableRegex, ApplicationDescriptor applicationDescriptor)
        {
            // Replaces each %token% in the input with a value from the descriptor and copies the
            // text between tokens unchanged. The switch looks only at the part of the token before
            // its first '(', so tokens with arguments share one case. Unknown tokens are written
            // back verbatim with their percent signs, so %Foo% stays %Foo%.
            int lastEndPosition = 0;
            StringBuilder output = new StringBuilder();
            MatchCollection matches = variableRegex.Matches(input);

            foreach (Match match in matches)
            {
                output.Append(input.Substring(lastEndPosition, match.Index - lastEndPosition));
                lastEndPosition = match.Index + match.Length;

                string variable = match.Groups[1].Value;
                //See if its replacable..
                if (variable.IndexOf('(') != -1)
                {
                    // For "CheckForSolutionOnline(Show(-1))" this leaves "CheckForSolutionOnline".
                    // The full captured text stays available in match.Groups[1] for the case that
                    // needs the arguments.
                    variable = variable.Substring(0, variable.IndexOf('('));
                }

                switch (variable)
                {
                    case "CustomerSupportPhoneNumber":
                        // StringBuilder.Append adds nothing for null, so a missing phone number or
                        // name simply disappears from the page.
                        output.Append(applicationDescriptor.UXSettings.CustomerSupportPhoneNumber);
                        break;
                    case "UpdatesByMailPhoneNumber":
                        output.Append(applicationDescriptor.UXSettings.UpdatesByMailPhoneNumber);
                        break;
                    case "DisplayName":
                        output.Append(applicationDescriptor.DisplayName);
                        break;
                    case "ShortDisplayName":
                        output.Append(applicationDescriptor.ShortDisplayName);
                        break;
                    case "PrivacyStatementUri":
                        // ToString is called on these values, so a null value throws, and
                        // ExtractHelpFiles then skips the whole page. Wrapping the token in an
                        // ifdef on the same name drops it when the value is null, so the page is
                        // still written.
                        output.Append(applicationDescriptor.UXSettings.PrivacyStatementUri.ToString());
                        break;
                    case "CustomerSupportWebsiteUri":
                        output.Append(applicationDescriptor.UXSettings.CustomerSupportWebsiteUri.ToString());
                        break;
                    case "UpdateWebsiteUri":
                        output.Append(applicationDescriptor.UXSettings.UpdateWebsiteUri.ToString());
                        break;
                    case "CheckForSolutionOnline":
                        // Passes the whole captured text, arguments included, so the generated
                        // link calls that exact expression on window.external.
                        output.Append(GetCheckForSolutionOnlineHtml(match.Groups[1].Value));
                        break;
                    // Uses the same Frequently threshold as the if-block cases but does not check
                    // that AskUserToCheck is supported. A null maximum yields the "Do not notify
                    // me" text.
                    case "AskUserToCheckOptionText":
                        if( applicationDescriptor.UXSettings.MaxDaysBetweenServerChecks != null
                            &&
                            (int)applicationDescriptor.UXSettings.MaxDaysBetweenServerChecks <= (int) AskUserToCheckFrequency.Frequently)
                        {
                            output.Append("Ask me before getting updates");
                        }
                        else
                        {
                            output.Append("Do not notify me");
                        }
                        break;
                    default:
                        // match.Value includes both percent signs, so unknown tokens survive
                        // unchanged in the written page.
                        output.Append(match.Value);
                        break;
                }
            }
            output.Append(input.Substring(lastEndPosition));

            return output.ToString();
        }

        /// <summary>
        /// Gets the check for solution online HTML.
        /// </summary>
        /// <param name="methodCall">The method call.</param>
        private static string GetCheckForSolutionOnlineHtml(string methodCall)
        {
            // Builds a right-aligned link block whose click runs window.external.<methodCall>, so
            // the page calls a method on whatever object its hosting browser control exposes. The
            // image path is relative to the page and goes two folders up.
            StringBuilder html = new StringBuilder();
            html.Append("<div id=\"CheckForSolutionOnline\" style=\"position: static; width: 100%; margin-bottom: 8px;\">");
            html.Append("<table align=\"right\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            html.Append("<tr>");
            html.Append("<td><img src=\"../../Images/Web.gif\" width=\"16\" height=\"16\" style=\"margin-right: 4px;\"/></td>");
            html.AppendFormat("<td><a href=\"javascript:void(0)\" onclick=\"window.external.{0};\" style=\"color: {1}; font-weight: bold;\">{2}</a></td>", methodCall, "#0066CC", "Check for a solution online");
            html.Append("</tr>");
            html.Append("</table>");
            html.Append("</div>");
            // When the expression contains "-1", a script is appended that hides the block unless
            // window.external.IsInContextErrorAvailable() returns true. In that case the link only
            // appears when the host reports that an in-context error is available.
            if (methodCall.Contains("-1"))
            {
                html.Append("<script language=\"javascript\">");
                html.Append("if (!window.external.IsInContextErrorAvailable())");
                html.Append("{");
                html.Append("document.getElementById(\"CheckForSolutionOnline\").style.display = \"none\";");
                html.Append("}");
                html.Append("</script>");
            }
            return html.ToString();
        }

        /// <summary>
        /// Evaluates the if block.
        /// </summary>
        /// <param name="ifType">Type of if.</param>
        /// <param name="ifVariableValue">The if variable value.</param>
        /// <param name="ifText">The if text.</param>
        /// <param name="output">The output.</param>
        private static void EvaluateIfBlock(string ifType, string ifVariableValue, string ifText, StringBuilder output)
        {
            // ifdef keeps the body when the value is non-null and non-empty. Any other directive,
            // which the opener regex limits to ifndef, keeps the body exactly when ifdef would
            // not.
            if (ifType == "ifdef")
            {
                if (ifVariableValue != null && ifVariableValue.Length > 0)
                {
                    output.Append(ifText);
                }
            }
            else
            {
                if (ifVariableValue == null || ifVariableValue.Length == 0)
                {
                    output.Append(ifText);
                }
            }
        }

        /// <summary>
        /// Evaluates the if block.
        /// </summary>
        /// <param name="ifType">Type of if.</param>
        /// <param name="ifVariableValue">if variable value.</param>
        /// <param name="ifText">The if text.</param>
        /// <param name="output">The output.</param>
        private static void EvaluateIfBlock(string ifType, bool ifVariableValue, string ifText, StringBuilder output)
        {
            // Boolean form: ifdef keeps the body when the value is true, and ifndef keeps it when
            // the value is false.
            if (ifType == "ifdef")
            {
                if (ifVariableValue)
                {
                    output.Append(ifText);
                }
            }
            else
            {
                if (!ifVariableValue)
                {
                    output.Append(ifText);
                }
            }
        }

        /// <summary>
        /// Evaluates the if block.
        /// </summary>
        /// <param name="ifType">Type of if.</param>
        /// <param name="ifVariableValue">The if variable value.</param>
        /// <param name="ifText">The if text.</param>
        /// <param name="output">The output.</param>
        private static void EvaluateIfBlock(string ifType, Uri ifVariableValue, string ifText, StringBuilder output)
        {
            // Uri form: only null counts as undefined, so ifdef keeps the body for any non-null
            // Uri.
            if (ifType == "ifdef")
            {
                if (ifVariableValue != null)
                {
                    output.Append(ifText);
                }

            }
            else
            {
                if (ifVariableValue == null)
                {
                    output.Append(ifText);
                }
            }
        }

        /// <summary>
        /// Cancels the current action.
        /// </summary>
        /// <remarks>
        /// <para>After calling this method, indications of cancellation will appear in the event arguments of the event that was raised when the asynchronous operation completes.</para>
        /// <para>If the event handler processes the event thread-safe, as determined by <see cref="ApplicationDescriptor.CallbackIsThreadSafe"/>, this can be called safely from within the event handler.</para>
        /// </remarks>
        public void CancelAsync()
        {
            // The event is set and OnCancelAsync is called under the same lock that workers take
            // when they swap OnCancelAsync. A request therefore cannot slip between a worker's
            // cancel check and its hand-off: either the worker sees the event before starting a
            // package, or the running package's own CancelAsync is called here. The event stays
            // set until the next Async starter resets it.
            lock (mCancelSyncRoot)
            {
                mCancelCurrentAction.Set();

                if (OnCancelAsync != null)
                {
                    OnCancelAsync();
                }
            }
        }

        /// <summary>
        /// Pauses the install operation.
        /// </summary>
        public void PauseInstallAsync()
        {
            // Pausing only reaches installers. RunInstaller wires OnPauseAsync to the current
            // installer and, if this event is already set when that installer starts, pauses it
            // immediately.
            lock (mPauseSyncRoot)
            {
                mPauseCurrentAction.Set();

                if (OnPauseAsync != null)
                {
                    OnPauseAsync();
                }
            }
        }

        /// <summary>
        /// Resumes the paused install operation.
        /// </summary>
        public void ResumeInstallAsync()
        {
            // Clears the pause event, so installers started later run normally, and resumes the
            // current installer if one is wired.
            lock (mPauseSyncRoot)
            {
                mPauseCurrentAction.Reset();

                if (OnResumeAsync != null)
                {
                    OnResumeAsync();
                }
            }
        }

        /// <summary>
        /// Forwarders to the running package's or installer's CancelAsync, PauseAsync and
        /// ResumeAsync. Workers assign them before each long call and set them back to null
        /// afterwards, always under the matching sync root.
        /// </summary>
        private GenericEventHandler OnCancelAsync;

        private GenericEventHandler OnPauseAsync;
        
        private GenericEventHandler OnResumeAsync;


        /// <summary>
        /// Checks for updates, asynchronously.
        /// </summary>
        /// <exception cref="InvalidOperationException">The instance is busy.</exception>
        /// <remarks>
        /// <para>The object raises the <see cref="CheckForUpdatesProgressChanged"/> event to provide progress.</para>
        /// <para>When the operation is finished, the object raises the <see cref="CheckForUpdatesCompleted"/> event.</para>
        /// </remarks>
        public void CheckForUpdatesAsync()
        {
            try
            {
                // Public calls count as user-solicited. The internal overload called with false is
                // the path for background checks, and it changes how errors are logged and how
                // diagnostics are uploaded.
                CheckForUpdatesAsync(true);
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Signature used with BeginInvoke to run CheckForUpdatesWorker on a thread-pool thread.
        /// </summary>
        private delegate void CheckForUpdatesDelegate(AsyncOperation asyncOp, bool userSolicited);

        /// <summary>
        /// Background body of a check. It takes a per-application named mutex, then fetches
        /// messages (progress 5 to 50). It then downloads pre-installation files for applicable
        /// updates (50 to 100), computes the availability flags and uploads diagnostics. Every
        /// outcome, including cancel and failure, ends in the finally block, which releases the
        /// mutex, clears the busy flag and posts CheckForUpdatesCompleted with the collected error,
        /// cancel flag and results.
        /// </summary>
        private void CheckForUpdatesWorker(AsyncOperation asyncOp, bool userSolicited)
        {
            Exception ex = null;
            bool canceled = false;
            bool updatesAvailable = false;
            bool downloadRequired = false;

            mLog.Debug("In CheckForUpdatesWorker. UserSolicited = " + userSolicited);

            // The name is built from the application id alone, so every instance working on the
            // same application contends for the same mutex. The Global\ prefix is the Windows
            // namespace for names visible across user sessions.
            string mutexName = "Global\\" + mApplicationId + "_CheckForUpdatesWorker";
            NamedSystemMutex mutex = null;
            bool mutexAcquired = false;
            try
            {
                mutex = new NamedSystemMutex(mutexName);

                //Wait for mutex or cancel
                int counter = 1;
                // Each pass waits up to one second. A TimeoutException is swallowed until counter
                // reaches CHECK_FOR_UPDATES_WORKER_TIMEOUT, so the worker can react to a cancel
                // about once per second while it waits. With the value 300, the 300th timed-out
                // wait is rethrown.
                while (!mutexAcquired)
                {
                    try
                    {
                        //Wait for app to do iniialization
                        mutex.WaitOnMutex(1000);

                        //Get out of loop if we get it
                        mutexAcquired = true;
                    }
                    catch (TimeoutException)
                    {
                        //Time out if we have had to wait long enough
                        if (counter >= CHECK_FOR_UPDATES_WORKER_TIMEOUT)
                        {
                            // The rethrown TimeoutException is not a BaseException, so the outer
                            // catch wraps it in a GeneralException for the completed event.
                            throw;
                        }
                    }

                    //Cancel if the user has asked us to
                    if (mCancelCurrentAction.WaitOne(0, true))
                    {
                        // The cancel check also runs on the pass that acquired the mutex.
                        // mutexAcquired is already true at that point, so the finally block still
                        // releases the mutex.
                        mLog.Debug("User canceled while acquiring CheckForUpdatesWorker mutex");
                        //let the user know
                        canceled = true;
                        return;
                    }

                    counter++;
                }

                mLog.Debug("Acquired CheckForUpdatesWorker mutex");
                
                
                // The start time is kept for the failure activity that is recorded below when a
                // user-initiated check cannot reach the network.
                DateTime startTime = DateTime.Now;

                #region Get messages from the server
                try
                {
                    // GetLatestMessages sets canceled through its ref parameter when it sees the
                    // cancel event. Returning here still runs the finally block, which reports
                    // canceled in the completed event.
                    GetLatestMessages(asyncOp, ref canceled);
                    if (canceled)
                    {
                        mLog.Debug("User cancel handled after GetLatestMessages");
                        return;
                    }
                }
                catch (NetworkCommunicationException networkEx)
                {
                    // Only user-initiated checks record a failed check-for-updates activity in the
                    // package store, with start and end times, the exception and whether this
                    // client sends metrics. Background failures are only logged. Both paths
                    // rethrow, so the completed event carries the network error.
                    if (userSolicited)
                    {
                        mLog.Error("Error Checking for Updates", networkEx, false);

                        string persistenceStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(mApplicationId);
                        DeliveryPackageDataAccessor dataAccessor = new DeliveryPackageDataAccessor(persistenceStoreDirectory);

                        mLog.Debug("Logging Check for updates error activity");

                        ApplicationSettings applicationSettings = new ApplicationSettings(mApplicationId);
                        dataAccessor.LogCheckForUpdatesActivity(mApplicationId, startTime, DateTime.Now, null, networkEx, networkEx.Message, networkEx.StackTrace, userSolicited, applicationSettings.IsMetricsSender);
                    }
                    else
                    {
                        mLog.Error("Error Checking for Updates", networkEx);
                    }

                    throw;
                }
                catch (Exception createUpdatesEx)
                {
                    mLog.Error("Error Checking for Updates", createUpdatesEx);
                    throw;
                }
                #endregion

                // Message retrieval is complete, so progress sits at the halfway mark.
                // DownloadPreInstallationFiles then advances it from 50 toward 100.
                asyncOp.Post(OnCheckForUpdatesProgressChangedEvent, new CheckForUpdatesProgressChangedEventArgs(50, null));

                mLog.Debug("Calling DownloadPreInstallationFiles");
                // This runs after the messages are stored, so the applicable-update list includes
                // any packages that were just received.
                DownloadPreInstallationFiles(asyncOp, userSolicited, out canceled);
                mLog.Debug("Called DownloadPreInstallationFiles");
                if (canceled)
                {
                    mLog.Debug("User canceled handled after DownloadPreInstallationFiles");
                    return;
                }

                #region Set the value of updatesAvailable

                // Availability is computed after the message fetch and the pre-downloads, so the
                // reported flags reflect packages whose files may have just finished downloading.
                updatesAvailable = DetermineIfUpdatesAreAvailable(out downloadRequired);

                #endregion

                //If it was not a user solicited, we are trying for a fire and forget upload..
                if (userSolicited)
                {
                    // Both calls skip the connection check; the background path passes randomize
                    // true and the user-initiated path passes false. Diagnostics are uploaded only
                    // after a check that was not canceled and did not throw.
                    UploadDiagnosticData(false, false);
                }
                else
                {
                    UploadDiagnosticData(false, true);
                }

                mLog.Debug("Successfully leaving CheckForUpdatesWorker. UpdatesAvailable = " + updatesAvailable + ". DownloadRequired = " + downloadRequired);
                return;
            }
            #region exception handling
            catch (Exception rethrow)
            {
                // Errors are stored rather than thrown because this runs on a pool thread with no
                // caller to catch them. The completed event delivers ex, wrapped in a
                // GeneralException when it is not a BaseException.
                mLog.Error("Exception handled in CheckForUpdatesWorker", rethrow);
                ex = rethrow;
                if (!(rethrow is BaseException))
                {
                    ex = new GeneralException(rethrow.Message, rethrow);
                }
                return;
            }
            #endregion
            finally
            {
                // The mutex is released only if it was acquired, then always disposed. A cancel or
                // a timeout while waiting leaves mutexAcquired false.
                if (mutex != null)
                {
                    if (mutexAcquired)
                    {
                        mutex.ReleaseMutex();
                    }
                    mutex.Dispose();
                }

                // Busy is cleared before the completed event is posted, so a handler of
                // CheckForUpdatesCompleted can start another operation on this instance.
                lock (mIsBusyLock)
                {
                    mIsBusy = false;
                }
                CheckForUpdatesCompletedEventArgs args = new CheckForUpdatesCompletedEventArgs(ex, canceled, updatesAvailable, downloadRequired);
                // PostOperationCompleted ends the AsyncOperation, so no progress may be posted
                // after it. That is why it runs last, after the mutex and the busy flag are
                // released.
                asyncOp.PostOperationCompleted(OnCheckForUpdatesCompletedEvent, args);
            }
        }

        /// <summary>
        /// Starts the worker unless another operation is running. The busy check, BeginInvoke and
        /// setting mIsBusy all happen under mIsBusyLock, and the worker's finally block takes the
        /// same lock before clearing the flag. Even a worker that finishes at once therefore cannot
        /// clear the flag before it is set.
        /// </summary>
        internal void CheckForUpdatesAsync(bool userSolicited)
        {
            mLog.Method(MethodBase.GetCurrentMethod(), userSolicited);

            // The cancel event is cleared before the busy check, so a cancel left over from an
            // earlier operation does not cancel this one.
            mCancelCurrentAction.Reset();

            CheckForUpdatesDelegate caller = CheckForUpdatesWorker;

            lock (mIsBusyLock)
            {
                if (mIsBusy)
                {
                    throw new InvalidOperationException();
                }
                // CreateOperation captures the caller's current SynchronizationContext. Progress
                // and completion handlers therefore run on that context, such as the UI thread
                // that started the operation.
                AsyncOperation op = AsyncOperationManager.CreateOperation(Guid.NewGuid());
                caller.BeginInvoke(op, userSolicited, null, null);
                mIsBusy = true;
            }
        }

        /// <summary>
        /// Raised when the <see cref="CheckForUpdatesAsync()"/> operation makes progress.
        /// </summary>
        /// <remarks>
        /// If the event handler processes the event thread-safe, as determined by <see cref="ApplicationDescriptor.CallbackIsThreadSafe"/>, this can modify UI elements safely from within the event handler.
        /// </remarks>
        public event EventHandler<CheckForUpdatesProgressChangedEventArgs> CheckForUpdatesProgressChanged;

        /// <summary>
        /// The handler list is copied to a local before the null check, so an unsubscription on
        /// another thread between the check and the call cannot leave a null delegate to invoke.
        /// </summary>
        private void OnCheckForUpdatesProgressChangedEvent(object args)
        {
            EventHandler<CheckForUpdatesProgressChangedEventArgs> checkProgress = CheckForUpdatesProgressChanged;
            if (checkProgress != null)
            {
                checkProgress(this, (CheckForUpdatesProgressChangedEventArgs)args);
            }
        }

        /// <summary>
        /// Raised when the <see cref="CheckForUpdatesAsync()"/> operation completes.
        /// </summary>
        /// <remarks>
        /// If the event handler processes the event thread-safe, as determined by <see cref="ApplicationDescriptor.CallbackIsThreadSafe"/>, this can modify UI elements safely from within the event handler.
        /// </remarks>
        public event EventHandler<CheckForUpdatesCompletedEventArgs> CheckForUpdatesCompleted;

        private void OnCheckForUpdatesCompletedEvent(object args)
        {
            EventHandler<CheckForUpdatesCompletedEventArgs> checkCompleted = CheckForUpdatesCompleted;
            if (checkCompleted != null)
            {
                checkCompleted(this, (CheckForUpdatesCompletedEventArgs)args);
            }
        }

        /// <summary>
        /// Downloads updates, asynchronously.
        /// </summary>
        /// <param name="packages">The packages to download.</param>
        /// <exception cref="InvalidOperationException">The instance is busy.</exception>
        /// <remarks>
        /// <para>The object raises the <see cref="DownloadUpdatesProgressChanged"/> event to provide progress. The progress of each package is weighted by its content size.</para>
        /// <para>When the operation is finished, the object raises the <see cref="DownloadUpdatesCompleted"/> event.</para>
        /// </remarks>
        public void DownloadUpdatesAsync(Collection<UpdatePackage> packages)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), packages);

                // Same start-up sequence as CheckForUpdatesAsync: reset the cancel event, then
                // check busy, start the worker and set busy, all under one lock.
                mCancelCurrentAction.Reset();

                DownloadUpdatesDelegate caller = DownloadUpdatesWorker;

                lock (mIsBusyLock)
                {
                    if (mIsBusy)
                    {
                        throw new InvalidOperationException();
                    }
                    AsyncOperation op = AsyncOperationManager.CreateOperation(Guid.NewGuid());
                    caller.BeginInvoke(packages, op, null, null);
                    mIsBusy = true;
                }
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        private delegate void DownloadUpdatesDelegate(Collection<UpdatePackage> packages, AsyncOperation asyncOp);

        /// <summary>
        /// Downloads the packages one at a time in list order. Each package gets a slice of the 0
        /// to 100 progress range based on its share of the total content size. A cancel stops at
        /// the current package; an error is recorded and the loop goes on, and all errors are
        /// reported together in one summary exception.
        /// </summary>
        private void DownloadUpdatesWorker(Collection<UpdatePackage> packages, AsyncOperation asyncOp)
        {
            Exception ex = null;
            bool canceled = false;
            try
            {
                mLog.Debug("Entered DownloadUpdatesWorker with " + packages.Count + " packages to download");

                List<UpdatePackageError> errors = new List<UpdatePackageError>();

                // Sum of content sizes, used as the denominator for each package's progress slice.
                // It is a long so that large totals are not squeezed into an int.
                long totalDownloadSize = 0;
                for (int i = 0; i < packages.Count; i++)
                {
                    totalDownloadSize += packages[i].ContentSizeInBytes;
                }

                mLog.Debug("totalDownloadSize = " + totalDownloadSize);
                int overallProgress = 0;
                for (int i = 0; i < packages.Count; i++)
                {
                    // Each slice comes from ProgressUtilities, using the package's size against
                    // totalDownloadSize. overallProgress is the running sum of earlier slices,
                    // which RunDownloader adds to this package's scaled progress.
                    int progressSegment = ProgressUtilities.CalculatePercentage(packages[i].ContentSizeInBytes, totalDownloadSize);
                    DeliveryPackage package = packages[i];
                    DeliveryPackageDownloadCompletedEventArgs args = RunDownloader(package, asyncOp, progressSegment, overallProgress);
                    // A cancel returns at once, with canceled set to true and no error.
                    if (args.Cancelled)
                    {
                        canceled = args.Cancelled;
                        mLog.Info("Canceling download during " + package.GetUniqueId());
                        return;
                    }
                    else if(args.Error != null)
                    {
                        // The failed package is recorded by its unique id, and the loop continues
                        // with the next package.
                        mLog.Error("Error received for  " + package.GetUniqueId(), args.Error);
                        errors.Add(new UpdatePackageError(package.GetUniqueId(), args.Error));
                    }

                    overallProgress += progressSegment;
                }

                if (errors.Count > 0)
                {
                    mLog.Error("Got at least one error processing the package");
                    // A non-null ex turns the completed event into an error result that lists
                    // every failed package.
                    ex = UpdatePackageErrorSummaryException.CreateException("Failed to download all updates", errors);
                }
                else
                {
                    mLog.Debug("Successfully leaving DownloadUpdatesWorker");
                }
                return;
            }
            #region exception handling
            catch (Exception rethrow)
            {
                mLog.Error(rethrow);
                ex = rethrow;
                if (!(rethrow is BaseException))
                {
                    ex = new GeneralException(rethrow.Message, rethrow);
                }
                return;
            }
            #endregion
            finally
            {
                // Busy is cleared before the completed event is posted, as in the check worker.
                lock (mIsBusyLock)
                {
                    mIsBusy = false;
                }
                DownloadUpdatesCompletedEventArgs args = new DownloadUpdatesCompletedEventArgs(ex, canceled);
                asyncOp.PostOperationCompleted(OnDownloadUpdatesCompletedEvent, args);
            }
        }

        /// <summary>
        /// Runs one package's download synchronously on the worker thread and returns its
        /// completion args. Progress from the package is scaled into this package's slice and
        /// posted through asyncOp. The result is whatever the package's DownloadCompleted event
        /// delivered during Download, or args built here when the operation was already canceled or
        /// Download threw.
        /// </summary>
        private DeliveryPackageDownloadCompletedEventArgs RunDownloader(DeliveryPackage package, AsyncOperation asyncOp, int progressSegment, int overallProgress)
        {
            DeliveryPackageDownloadCompletedEventArgs toReturn = null;
            // The handlers attached below stay subscribed to the package after this method
            // returns. This flag is cleared in finally, so the progress handler ignores any event
            // raised after that.
            bool reportProgress = true;
            try
            {
                package.DownloadProgressChanged += delegate(object sender, DeliveryPackageDownloadProgressChangedEventArgs args)
                {
                    if (!reportProgress)
                    {
                        return;
                    }
                    // Scales the package's own percentage into its slice. For example, a slice of
                    // 70 with the package at 50 percent adds 35; with 30 already done by earlier
                    // packages, the posted value is 65. The cast truncates toward zero.
                    int progress = (int)((double)progressSegment * (double)((double)args.ProgressPercentage * .01));
                    DownloadUpdatesProgressChangedEventArgs progressArgs = new DownloadUpdatesProgressChangedEventArgs(progress + overallProgress, args.EstimatedTimeRemaining);
                    asyncOp.Post(OnDownloadUpdatesProgressChangedEvent, progressArgs);
                };

                package.DownloadCompleted += delegate(object sender, DeliveryPackageDownloadCompletedEventArgs args)
                {
                    // The closure captures the args raised at completion, and they become this
                    // method's return value.
                    toReturn = args;
                };

                // The check is made under mCancelSyncRoot, so a CancelAsync call is either seen
                // here or, once OnCancelAsync is assigned, forwarded to this package.
                lock (mCancelSyncRoot)
                {
                    if (mCancelCurrentAction.WaitOne(0, true))
                    {
                        mLog.Info("Canceling download");
                        return new DeliveryPackageDownloadCompletedEventArgs(null, true);
                    }
                    else
                    {
                        OnCancelAsync = package.CancelAsync;
                    }
                }

                bool executionNeeded;
                
                package.Download(out executionNeeded);

                lock (mCancelSyncRoot)
                {
                    // Unwired, so a later CancelAsync does not reach a package that has already
                    // finished.
                    OnCancelAsync = null;
                }

            }
            #region exception handling
            catch (Exception downloadException)
            {
                mLog.Error("Failed to download " + package.GetUniqueId(), downloadException);
                // A download that throws is turned into an error result instead of propagating, so
                // the worker records it and moves on to the next package.
                toReturn = new DeliveryPackageDownloadCompletedEventArgs(downloadException, false);
            }
            #endregion
            finally
            {
                reportProgress = false;
            }

            return toReturn;
        }

        /// <summary>
        /// Raised when the <see cref="DownloadUpdatesAsync(Collection{UpdatePackage})"/> operation makes progress.
        /// </summary>
        /// <remarks>
        /// If the event handler processes the event thread-safe, as determined by <see cref="ApplicationDescriptor.CallbackIsThreadSafe"/>, this can modify UI elements safely from within the event handler.
        /// </remarks>
        public event EventHandler<DownloadUpdatesProgressChangedEventArgs> DownloadUpdatesProgressChanged;

        private void OnDownloadUpdatesProgressChangedEvent(object args)
        {
            EventHandler<DownloadUpdatesProgressChangedEventArgs> downloadProgress = DownloadUpdatesProgressChanged;
            if (downloadProgress != null)
            {
                downloadProgress(this, (DownloadUpdatesProgressChangedEventArgs)args);
            }
        }

        /// <summary>
        /// Raised when the <see cref="DownloadUpdatesAsync(Collection{UpdatePackage})"/> operation completes.
        /// </summary>
        /// <remarks>
        /// If the event handler processes the event thread-safe, as determined by <see cref="ApplicationDescriptor.CallbackIsThreadSafe"/>, this can modify UI elements safely from within the event handler.
        /// </remarks>
        public event EventHandler<DownloadUpdatesCompletedEventArgs> DownloadUpdatesCompleted;

        private void OnDownloadUpdatesCompletedEvent(object args)
        {
            EventHandler<DownloadUpdatesCompletedEventArgs> downloadCompleted = DownloadUpdatesCompleted;
            if (downloadCompleted != null)
            {
                downloadCompleted(this, (DownloadUpdatesCompletedEventArgs)args);
            }
        }

        /// <summary>
        /// Gets a flag which indicates whether the user needs elevated rights to install the provided packages.
        /// </summary>
        /// <returns>If <b>true</b>, the user must elevate in order to perform the install; otherwise, no elevation is required.</returns>
        /// <remarks>
        /// <para>If the user is running in administrator mode, this will return <b>false</b>; else, the packages will be checked
        ///     for a flag which indicates the packages can be installed with limited user rights (and not admin). If any package must
        ///     be installed with admin rights, this method will return <b>true</b>; else <b>false</b>.</para>
        /// </remarks>
        public bool IsElevationRequiredToInstallUpdates(Collection<UpdatePackage> packages)
        {
            // Stops at the first package that needs an administrator. An empty package list yields
            // false.
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), packages);

                //If already running as an administrator, no need to elevate
                if (WindowsUtilities.IsCurrentUserRunningAsAnAdmin())
                {
                    mLog.Debug("IsElevationRequiredToInstallUpdates = false (running as administrator)");
                    return false;
                }

                //Check the packages
                foreach (UpdatePackage package in packages)
                {
                    if (package.IsAdministratorRequiredToInstall)
                    {
                        mLog.Debug("IsElevationRequiredToInstallUpdates = true (package: '" + package.UniqueId + "' requires administrator)");
                        return true;
                    }
                }

                //Fall back to false
                mLog.Debug("IsElevationRequiredToInstallUpdates = false");
                return false;
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Gets a flag indicating whether install updates should be blocked due to lack of user permissions.
        /// </summary>
        /// <param name="packages">The packages to check permissions on.</param>
        /// <returns><b>true</b> indicates that the user does not have permissions to install updates; otherwise, returns <b>false</b>.</returns>
        /// <remarks>
        /// This checks for a few conditions:
        /// <para>1. [If Vista or above] - Will downloads fail if user just elevates?</para>
        /// <para>2. [If XP or above] - UAC Turned Off - Authorization based on MSI package property</para> 
        /// </remarks>
        public bool ShouldBlockUpdatesDueToPermissions(Collection<UpdatePackage> packages)
        {
            // The decision runs as a chain. If no elevation is needed, the result is false. If
            // elevation is needed and a pending download would fail once elevated, the result is
            // true. Otherwise UAC enabled gives false, and in all remaining cases the result is
            // true unless the user can be elevated to an administrator. Example: a standard user
            // with UAC off, an admin-only package whose download is complete, and
            // IsCurrentUserElevatableToAnAdmin returning null or false, is blocked.
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), packages);

                //If elevation is not required to install then never block
                if (!IsElevationRequiredToInstallUpdates(packages))
                {
                    return false;
                }

                //If the download will fail if we elevate then block
                if (WillDownloadFailIfUserElevates(packages))
                {
                    return true;
                }

                //If UAC is enabled then do not block
                if (WindowsUtilities.IsUacEnabled)
                {
                    return false;
                }

                //If the user can be elevated to an admin then do not block
                bool? isUserElevatable = WindowsUtilities.IsCurrentUserElevatableToAnAdmin();
                // A null result is treated like false, so the user is blocked.
                if (isUserElevatable != null && isUserElevatable == true)
                {
                    return false;
                }
                return true;
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Gets a flag indicating whether any of the packages supplied is an important update.
        /// </summary>
        /// <param name="packages">The packages to check for.</param>
        /// <returns><b>true</b> if any of the specified packages is flagged as an <see cref="UpdateImportance.Critical"/> importance; otherwise, <b>false</b>.</returns>
        public bool IsAnyUpdateCritical(Collection<UpdatePackage> packages)
        {
            // Returns at the first Critical package. An empty list yields false.
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), packages);

                foreach (UpdatePackage package in packages)
                {
                    if (package.Importance == UpdateImportance.Critical)
                    {
                        mLog.Debug("IsAnyUpdateCritical = true (package: '" + package.UniqueId + "' is critical)");
                        return true;
                    }
                }

                //Fall back to false
                mLog.Debug("IsAnyUpdateCritical = false");
                return false;
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Installs updates, asynchronously.
        /// </summary>
        /// <param name="packages">The packages to install.</param>
        /// <param name="ownerWindow">The form that will own UX message boxes that are displayed during install (such as confirmation to close applications when files are in use).</param>
        /// <exception cref="InvalidOperationException">The instance is busy.</exception>
        /// <remarks>
        /// <para>The object raises the <see cref="InstallUpdatesProgressChanged"/> event to provide progress. The method also averages the progress per package and
        ///     assumes the same size for all packages.</para>
        /// <para>When the operation is finished, the object raises the <see cref="InstallUpdatesCompleted"/> event.</para>
        /// </remarks>
        public void InstallUpdatesAsync(Collection<UpdatePackage> packages, IWin32Window ownerWindow)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), packages, ownerWindow);

                mCancelCurrentAction.Reset();

                InstallUpdatesDelegate caller = InstallUpdatesWorker;

                lock (mIsBusyLock)
                {
                    if (mIsBusy)
                    {
                        throw new InvalidOperationException();
                    }
                    AsyncOperation op = AsyncOperationManager.CreateOperation(Guid.NewGuid());
                    caller.BeginInvoke(packages, ownerWindow, op, null, null);
                    mIsBusy = true;
                }
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        private delegate void InstallUpdatesDelegate(Collection<UpdatePackage> packages, IWin32Window IWin32Window, AsyncOperation asyncOp);

        /// <summary>
        /// Installs the packages one at a time in list order, giving each an equal progress slice.
        /// After each install it merges the restart requirement and the retry flag into running
        /// totals, then stops on cancel or records an error and continues. Diagnostics are uploaded
        /// unless the run was canceled. All errors go into one summary exception, delivered with
        /// the restart type and retry flag in the completed event.
        /// </summary>
        private void InstallUpdatesWorker(Collection<UpdatePackage> packages, IWin32Window ownerWindow, AsyncOperation asyncOp)
        {
            Exception ex = null;
            bool canceled = false;
            bool retryable = false;
            RestartType requiredRestartType = RestartType.None;
            try
            {
                mLog.Debug("Entered InstallUpdatesWorker with " + packages.Count + " to install");

                List<UpdatePackageError> errors = new List<UpdatePackageError>();

                int overallProgress = 0;
                // The slice is the same for every package regardless of size, computed by
                // ProgressUtilities from 1 out of packages.Count.
                int progressSegment = ProgressUtilities.CalculatePercentage(1, packages.Count);
                for (int i = 0; i < packages.Count; i++)
                {
                    Installer package = packages[i];
                    InstallCompletedEventArgs args = RunInstaller(package, asyncOp, progressSegment, overallProgress, ownerWindow);
                    // Retryable is sticky: one retryable result makes the whole run retryable.
                    retryable = retryable || args.Retryable;
                    overallProgress += progressSegment;
                    // A computer restart outranks an application restart. Once any package needs a
                    // computer restart, the run reports ComputerRestart, and later application
                    // restarts are only logged, not queued. Installers queued for an application
                    // restart before that stay in mInstallersRequiringApplicationRestart.
                    if (args.RequiredRestartType == RestartType.ComputerRestart)
                    {
                        mLog.Info("Computer restart required for " + package.GetUniqueId());
                        requiredRestartType = RestartType.ComputerRestart;
                    }
                    else if (args.RequiredRestartType == RestartType.ApplicationRestart)
                    {
                        if (requiredRestartType != RestartType.ComputerRestart)
                        {
                            mLog.Info("Application restart required for " + package.GetUniqueId());
                            requiredRestartType = RestartType.ApplicationRestart;
                            mInstallersRequiringApplicationRestart.Add(package);
                        }
                        else
                        {
                            mLog.Info("Application restart required for " + package.GetUniqueId() + " but requiredRestartType = " + requiredRestartType);
                        }
                    }
                    // Restart needs are merged before the cancel check, so a package that reported
                    // both a restart and cancellation still counts toward requiredRestartType.
                    if (args.Cancelled)
                    {
                        mLog.Info("Canceling install after " + package.GetUniqueId());
                        canceled = true;
                        break;
                    }
                    else if (args.Error != null)
                    {
                        mLog.Error("Error received for  " + package.GetUniqueId(), args.Error);
                        errors.Add(new UpdatePackageError(packages[i].GetUniqueId(), args.Error));
                    }
                }

                // Diagnostics are uploaded with both the connection check and randomization on,
                // even when some packages failed.
                if (!canceled)
                {
                    UploadDiagnosticData(true, true);
                }

                if (errors.Count > 0)
                {
                    mLog.Debug("Encountered " + errors.Count + " errors");
                    ex = UpdatePackageErrorSummaryException.CreateException("Failed to install all updates", errors);
                }

                mLog.Debug("Successfully leaving InstallUpdatesWorker");

                return;
            }
            #region exception handling
            catch (Exception rethrow)
            {
                mLog.Error(rethrow);
                ex = rethrow;
                if (!(rethrow is BaseException))
                {
                    ex = new GeneralException(rethrow.Message, rethrow);
                }
                return;
            }
            #endregion
            finally
            {
                lock (mIsBusyLock)
                {
                    mIsBusy = false;
                }
                InstallUpdatesCompletedEventArgs args = new InstallUpdatesCompletedEventArgs(ex, canceled, requiredRestartType, retryable);
                asyncOp.PostOperationCompleted(OnInstallUpdatesCompletedEvent, args);
            }
        }

        /// <summary>
        /// Raised when the <see cref="InstallUpdatesAsync(Collection{UpdatePackage},IWin32Window)"/> operation makes progress.
        /// </summary>
        /// <remarks>
        /// If the event handler processes the event thread-safe, as determined by <see cref="ApplicationDescriptor.CallbackIsThreadSafe"/>, this can modify UI elements safely from within the event handler.
        /// </remarks>
        public event EventHandler<InstallUpdatesProgressChangedEventArgs> InstallUpdatesProgressChanged;

        private void OnInstallUpdatesProgressChangedEvent(object args)
        {
            EventHandler<InstallUpdatesProgressChangedEventArgs> installProgress = InstallUpdatesProgressChanged;
            if (installProgress != null)
            {
                installProgress(this, (InstallUpdatesProgressChangedEventArgs)args);
            }
        }

        /// <summary>
        /// Raised when the <see cref="InstallUpdatesAsync(Collection{UpdatePackage},IWin32Window)"/> operation completes.
        /// </summary>
        /// <remarks>
        /// If the event handler processes the event thread-safe, as determined by <see cref="ApplicationDescriptor.CallbackIsThreadSafe"/>, this can modify UI elements safely from within the event handler.
        /// </remarks>
        public event EventHandler<InstallUpdatesCompletedEventArgs> InstallUpdatesCompleted;

        private void OnInstallUpdatesCompletedEvent(object args)
        {
            EventHandler<InstallUpdatesCompletedEventArgs> installCompleted = InstallUpdatesCompleted;
            if (installCompleted != null)
            {
                installCompleted(this, (InstallUpdatesCompletedEventArgs)args);
            }
        }

        /// <summary>
        /// Unhides all of the packages previously hidden (such as by customer selection).
        /// </summary>
        public void UnhideAllUpdates()
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod());

                // The scope follows this instance's targets. With no targets, nothing is changed.
                DeliveryTarget[] targets = GetAssociatedDeliveryTargets();
                if (targets.Length == 0)
                {
                    mLog.Info("There are no associated targets to unhide updates for.");
                    return;
                }

                string persistenceStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(mApplicationId);
                DeliveryPackageDataAccessor dataAccessor = new DeliveryPackageDataAccessor(persistenceStoreDirectory);
                dataAccessor.UnhideAllUpdates(targets);
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Gets a flag indicating whether there are recent update activities to provide to the customer.
        /// </summary>
        /// <returns>Returns <b>true</b> if there are currently recent update activities available; otherwise, returns <b>false</b>.</returns>
        public bool AreRecentUpdateActivitiesAvailable
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());

                    // Counts the unacknowledged install activities for this instance's targets,
                    // using the same query as RecentUpdateActivities.
                    bool activitiesAvailable = DoGetRecentUpdateActivities().Count > 0;
                    mLog.Debug("AreRecentUpdateActivitiesAvailable = " + activitiesAvailable);

                    return activitiesAvailable;
                }
                #region exception handling
                catch (Exception ex)
                {
                    mLog.Error(ex);
                    if (ex is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(ex.Message, ex);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Gets an array of unacknowledged update activity that is available to provide to the customer.
        /// </summary>
        /// <returns>An array of <see cref="UpdateActivity"/> objects.</returns>
        /// <remarks>See the "AreRecentUpdateActivitiesAvailable" remarks for more information.</remarks>
        public ReadOnlyCollection<UpdateActivity> RecentUpdateActivities
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());

                    ReadOnlyCollection<UpdateActivity> activities = DoGetRecentUpdateActivities();

                    mLog.Debug("Returning " + activities.Count + " RecentUpdateActivities");

                    return activities;
                }
                #region exception handling
                catch (Exception ex)
                {
                    mLog.Error(ex);
                    if (ex is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(ex.Message, ex);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Returns update packages that are currently installed on the user's machine
        /// </summary>
        /// <param name="includeExternallyInstalledMicrosoftPatches">If set to <c>true</c> - include Microsoft patches that were installed by a source other than this ESD instance (Microsoft Windows Update or other).</param>
        /// <returns>A collection of install update activities</returns>
        public ReadOnlyCollection<InstallUpdateActivity> GetCurrentlyInstalledUpdates(bool includeExternallyInstalledMicrosoftPatches)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), includeExternallyInstalledMicrosoftPatches);

                // Builds the installed list in two parts. First come successful install activities
                // from the package store, one per version-independent id. Then, if requested, come
                // MSI patches on the machine that those activities do not account for.
                DeliveryTarget[] targets = GetAssociatedDeliveryTargets();

                if (targets.Length == 0)
                {
                    mLog.Debug("There are no associated targets to get currently installed updates for.");
                    return new ReadOnlyCollection<InstallUpdateActivity>(new List<InstallUpdateActivity>());
                }

                //Find the activities that represent updates
                string persistenceStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(mApplicationId);
                DeliveryPackageDataAccessor dataAccessor = new DeliveryPackageDataAccessor(persistenceStoreDirectory);
                Dictionary<string, InstallUpdateActivity> installActivities = new Dictionary<string, InstallUpdateActivity>();
                List<ActivityBase> activities = dataAccessor.GetAllActivities(targets, null, null, null);
                foreach (ActivityBase activity in activities)
                {
                    InstallUpdateActivity installActivity = activity as InstallUpdateActivity;
                    // An activity counts only if it succeeded and
                    // UpdatePackageApplicabilityManager says its package is no longer applicable.
                    // A recorded install whose update is still offered is therefore not listed.
                    if (installActivity != null && installActivity.IsSuccessful &&
                        !UpdatePackageApplicabilityManager.IsUpdatePackageApplicable(installActivity.UpdatePackage))
                    {
                        // Entries are keyed by VersionIndependentId, so several versions of the
                        // same update collapse into one entry that keeps the activity with the
                        // latest EndDateTime. For example, installs ending on the 1st and the 5th
                        // of a month keep the one ending on the 5th.
                        string installKey = installActivity.UpdatePackage.VersionIndependentId;
                        if (installActivities.ContainsKey(installKey))
                        {
                            InstallUpdateActivity oldInstallActibity = installActivities[installKey];
                            //check if we need to replace this
                            if (oldInstallActibity.EndDateTime < installActivity.EndDateTime)
                            {
                                installActivities.Remove(installKey);
                                installActivities.Add(installKey, installActivity);
                            }
                        }
                        else
                        {
                            installActivities.Add(installKey, installActivity);
                        }
                    }
                }

                List<InstallUpdateActivity> installActivityList = new List<InstallUpdateActivity>();
                // Dictionary value order is not defined, so the order of the returned activities
                // carries no meaning.
                foreach (InstallUpdateActivity installActivity in installActivities.Values)
                {
                    installActivityList.Add(installActivity);
                }

                // Patch codes accounted for by the recorded installs are collected first, so the
                // MSI query results can exclude them.
                if (includeExternallyInstalledMicrosoftPatches)
                {
                    List<string> patchesInstalledByEsd = new List<string>();

                    #region includeApplicationPatches
                    foreach (InstallUpdateActivity installActivity in installActivityList)
                    {
                        MicrosoftPatchSetUpdatePackage patchSetUpdatePackage = installActivity.UpdatePackage
                                                                               as MicrosoftPatchSetUpdatePackage;
                        if (patchSetUpdatePackage != null)
                        {
                            // An install done in fallback mode used the single fallback patch, so
                            // only that patch's code is counted, read from its patch XML and file
                            // name. Otherwise every patch in the set's meta-info list is counted.
                            if (installActivity.FallbackMode &&
                                patchSetUpdatePackage.FallbackPatch.MicrosoftPatchData != null)
                            {
                                MsiPatchMetaInfo info = new MsiPatchMetaInfo(
                                    patchSetUpdatePackage.FallbackPatch.MicrosoftPatchData.PatchXml,
                                    patchSetUpdatePackage.FallbackPatch.MicrosoftPatchData.PatchFileName, 0);
                                patchesInstalledByEsd.Add(info.PatchCode);
                            }
                            else
                            {
                                foreach (MsiPatchMetaInfo msiPatchMetaInfo in
                                    patchSetUpdatePackage.MicrosoftPatchMetaInfoList)
                                {
                                    patchesInstalledByEsd.Add(msiPatchMetaInfo.PatchCode);
                                }
                            }
                        }
                    }
                    // Queries the application id first, then each enabled component id of the
                    // stored descriptor. This pass covers all enabled components, regardless of
                    // this instance's component restriction or its ExcludeApplication flag.
                    installActivityList.AddRange(GetExternallyInstalledPatches(mApplicationId, patchesInstalledByEsd));
                    #endregion

                    ApplicationDescriptor existingApplicationDescriptor = ApplicationDescriptor.FromDatabase(mApplicationId);
                    foreach (ComponentDescriptor component in existingApplicationDescriptor.Components)
                    {
                        if (component.GetEnabled())
                        {
                            installActivityList.AddRange(
                                GetExternallyInstalledPatches(component.GetComponentId(), patchesInstalledByEsd));
                        }
                    }
                }

                ReadOnlyCollection<InstallUpdateActivity> retVal = new ReadOnlyCollection<InstallUpdateActivity>(installActivityList);
                mLog.Debug("Returning " + retVal.Count + " CurrentlyInstalledUpdates");
                return retVal;
            }
                #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
                #endregion
            }

        /// <summary>
        /// Accepts an 8-4-4-4-12 hexadecimal identifier with an optional opening brace and an
        /// optional closing brace, each checked on its own. Both
        /// {12345678-ABCD-1234-ABCD-1234567890AB} and the same text without braces match.
        /// </summary>
        static Regex sIsGuid = new Regex(@"^(\{){0,1}[0-9a-fA-F]{8}\-[0-9a-fA-F]{4}\-[0-9a-fA-F]{4}\-[0-9a-fA-F]{4}\-[0-9a-fA-F]{12}(\}){0,1}$", RegexOptions.Compiled);

        /// <summary>
        /// Returns the patches the MSI engine lists for a product whose id is GUID-shaped and which
        /// is installed, minus the codes in patchesInstalledByEsd. Any other id yields an empty
        /// list without querying MSI. Exclusion uses List.Contains, an exact case-sensitive string
        /// match, so codes must be formatted identically on both sides.
        /// </summary>
        private static List<InstallUpdateActivity> GetExternallyInstalledPatches(string applicationId, List<string> patchesInstalledByEsd)
        {
            List<InstallUpdateActivity> retVal = new List<InstallUpdateActivity>();

            //ESD does not support patching of lazy registered MSI's. so apps need to be guid product codes.
            if (!sIsGuid.IsMatch(applicationId))
            {
                return retVal;
            }

            if (!MsiHelper.IsProductInstalled(applicationId))
            {
                return retVal;
            }

            //Get all patches from MSI, filter out those installed by us and compose update activities for the remaining ones
            List<string> installedPatches = MsiHelper.GetProductPatches(applicationId, false);
            foreach (string s in installedPatches)
            {
                if (!patchesInstalledByEsd.Contains(s))
                {
                    InstallUpdateActivity activity = CreateNonEsdMsiInstallUpdateActivity(applicationId, s);
                    retVal.Add(activity);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Builds an activity for a patch known only from MSI. It sets the application id and the
        /// patch info, gives the activity zero duration, and marks it successful.
        /// </summary>
        internal static InstallUpdateActivity CreateNonEsdMsiInstallUpdateActivity(string applicationId, string patchCode)
        {
            InstallUpdateActivity activity = new InstallUpdateActivity();
            activity.SetMicrosoftPatchInfo(new MicrosoftPatchInfo(applicationId, patchCode));
            activity.ApplicationId = applicationId;

            //Patch creation date is the best indicator of the patch install date. No other information is available.
            activity.SetEndDateTime(activity.MicrosoftPatchInfo.InstallDate);
            activity.SetStartDateTime(activity.EndDateTime);

            //Lets claim all these activities as successfully installed - no other information is available so these
            //values are what we can infer anyway.
            activity.SetResultCode(ActivityStatus.Successful);

            return activity;
        }

        /// <summary>
        /// Marks all unacknowledged activities as recent.
        /// </summary>
        public void AcknowledgeRecentUpdateActivities()
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod());

                // Acknowledgement is limited to this instance's targets, so recent activities for
                // other components keep their entries.
                DeliveryTarget[] targets = GetAssociatedDeliveryTargets();
                if (targets.Length == 0)
                {
                    mLog.Info("There are no associated targets to acknowledge recent update activities for.");
                    return;
                }

                string persistenceStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(mApplicationId);
                DeliveryPackageDataAccessor dataAccessor = new DeliveryPackageDataAccessor(persistenceStoreDirectory);
                dataAccessor.AcknowledgeUnacknowledgedInstallActivities(targets);
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Gets a readonly collection of update activities (install and uninstall) that occurred in the past for a particular application.
        /// </summary>
        /// <param name="startDateTime">The start date and time.</param>
        /// <param name="endDateTime">The end date and time.</param>
        /// <param name="maxUpdateActivities">The maximum number of update activities to return.</param>
        /// <returns>Readonly collection of update activities.</returns>
        /// <remarks>
        /// <para>If <paramref name="startDateTime"/> is null, it assumes the beginning of time (all update activities from the start of time until
        ///     <paramref name="endDateTime"/> will be provided).
        /// If <paramref name="endDateTime"/> is null, it assumes the current date and time (all update activities from
        ///     <paramref name="startDateTime"/> until the current date and time will be provided).</para>
        /// <para>Generally, it is not recommended that queries be made with both <paramref name="startDateTime"/> and <paramref name="endDateTime"/> set to null.</para>
        /// <para>If <paramref name="maxUpdateActivities"/> is less than -1, it uses a default maximum which is dictated by <see cref="ApplicationSettings.MaxStoredActivities"/>.</para>
        /// </remarks>
        public ReadOnlyCollection<UpdateActivity> GetUpdateHistory(DateTime? startDateTime, DateTime? endDateTime, int? maxUpdateActivities)
        {
            // Null start, end and maximum are passed unchanged to GetAllActivities, which decides
            // how they are read. Only activities that are UpdateActivity instances are returned,
            // in the order the accessor gave them.
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), startDateTime, endDateTime, maxUpdateActivities);

                DeliveryTarget[] targets = GetAssociatedDeliveryTargets();
                if (targets.Length == 0)
                {
                    mLog.Info("There are no associated targets to get update history for.");
                    return new ReadOnlyCollection<UpdateActivity>(new List<UpdateActivity>());
                }

                string persistenceStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(mApplicationId);
                DeliveryPackageDataAccessor dataAccessor = new DeliveryPackageDataAccessor(persistenceStoreDirectory);
                List<ActivityBase> activities = dataAccessor.GetAllActivities(targets, startDateTime, endDateTime, maxUpdateActivities);
                List<UpdateActivity> updateActivities = new List<UpdateActivity>();
                foreach (ActivityBase activity in activities)
                {
                    UpdateActivity updateActivity = activity as UpdateActivity;
                    if (updateActivity != null)
                    {
                        updateActivities.Add(updateActivity);
                    }
                }
                ReadOnlyCollection<UpdateActivity> retVal = new ReadOnlyCollection<UpdateActivity>(updateActivities);
                mLog.Debug("Returning " + retVal.Count + " update activities");
                return retVal;
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Gets or sets the Remind To Later date (must be mitted via message server prior).
        /// </summary>
        public DateTime? RemindMeLaterDate
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());

                    // The date is stored per application id in the target store, not per
                    // component, so every instance for the same application shares one date.
                    string persistenceStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(mApplicationId);
                    DeliveryTargetDataAccessor dataAccessor = new DeliveryTargetDataAccessor(persistenceStoreDirectory);
                    return dataAccessor.GetRemindMeLaterDate(mApplicationId);
                }
                #region exception handling
                catch (Exception ex)
                {
                    mLog.Error(ex);
                    if (ex is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(ex.Message, ex);
                    }
                }
                #endregion
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), value);

                    // A null value is passed through to the store as is.
                    string persistenceStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(mApplicationId);
                    DeliveryTargetDataAccessor dataAccessor = new DeliveryTargetDataAccessor(persistenceStoreDirectory);
                    dataAccessor.SetRemindMeLaterDate(mApplicationId, value);
                }
                #region exception handling
                catch (Exception ex)
                {
                    mLog.Error(ex);
                    if (ex is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(ex.Message, ex);
                    }
                }
                #endregion
            }
        }

        #endregion
        #region static methods

        /// <summary>
        /// Restarts the client's computer.
        /// </summary>
        public static void RestartComputer()
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod());

                // Static, so it restarts Windows through OSUtilities without needing an instance.
                OSUtilities.RestartWindows(false);
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Restarts the applications.
        /// </summary>
        public bool RestartApplications()
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod());

                // Restarts every queued installer even after one fails, and reports false if any
                // one failed. The queue is cleared afterwards in both cases, so a second call
                // finds nothing to restart and returns true.
                bool success = true;
                foreach (Installer installer in mInstallersRequiringApplicationRestart)
                {
                    mLog.Debug("Restarting " + installer.GetUniqueId());
                    if (!installer.RestartApplications())
                    {
                        success = false;
                    }
                }
                mInstallersRequiringApplicationRestart.Clear();
                return success;
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
            #endregion
        }

        #endregion
        #region private methods

        #region Utilties

        /// <summary>
        /// Rebuilt from the stored descriptor on every call, so components enabled or disabled
        /// since construction are reflected. Example: an instance for components A and B, with B
        /// disabled and ExcludeApplication false, yields the application and A.
        /// </summary>
        internal DeliveryTarget[] GetAssociatedDeliveryTargets()
        {
            List<DeliveryTarget> targets = new List<DeliveryTarget>();

            ApplicationDescriptor existingApplicationDescriptor = ApplicationDescriptor.FromDatabase(mApplicationId);
            if (!mExcludeApplication)
            {
                targets.Add(existingApplicationDescriptor);
            }

            foreach (ComponentDescriptor component in existingApplicationDescriptor.Components)
            {
                if (mComponentIds != null && !mComponentIds.Contains(component.GetComponentId()))
                {
                    continue;
                }
                if (!component.GetEnabled())
                {
                    continue;
                }
                targets.Add(component);
            }

            return targets.ToArray();
        }

        #endregion

        #region Check For Updates

        /// <summary>
        /// First half of a check. It marks the store as checking and fetches packages from the
        /// message server, or from shared downloads when the server fails and this client is set up
        /// for them. It then stores each package and records the server-check time on every target.
        /// Progress goes to 5 before the fetch and 40 after it; cancel is polled at both points and
        /// reported through userCanceled.
        /// </summary>
        private void GetLatestMessages(AsyncOperation asyncOp, ref bool userCanceled)
        {
            string persistenceStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(mApplicationId);
            DeliveryTargetDataAccessor deliveryTargetDataAccessor = new DeliveryTargetDataAccessor(persistenceStoreDirectory);
            asyncOp.Post(OnCheckForUpdatesProgressChangedEvent, new CheckForUpdatesProgressChangedEventArgs(5, null));

            if (mCancelCurrentAction.WaitOne(0, true))
            {
                mLog.Info("Canceling message retrieval");
                userCanceled = true;
                return;
            }

            // With no targets, the method returns before touching the checking flag or the server.
            DeliveryTarget[] targets = GetAssociatedDeliveryTargets();
            if (targets.Length == 0)
            {
                mLog.Info("There are no associated targets to get messages for.");
                return;
            }

            mLog.Debug("Getting target settings");
            DeliveryTargetSettings[] targetSettings = GetDeliveryTargetSettings(targets, deliveryTargetDataAccessor);

            bool historyAlreadyCleared = false;
            // The persisted flag stays true if an earlier check stopped between setting and
            // clearing it. Finding it set means the last fetch may have been partial, so this
            // fetch clears the stored message history first. The flag is then left true and
            // cleared at the end as usual.
            if (deliveryTargetDataAccessor.IsCheckingForUpdates)
            {
                mLog.Warning("Previous check for updates interrupted--clearing message history");
                historyAlreadyCleared = true;
            }
            else
            {
                deliveryTargetDataAccessor.IsCheckingForUpdates = true;
            }

            //Get the timestamp now to use later
            DateTime? newServerTime = DateTime.Now;

            DeliveryPackageData[] deliveryPackages;
            try
            {
                // newServerTime was captured before this call, so the recorded check time is never
                // later than the moment the request started.
                deliveryPackages = GetDeliveryPackages(persistenceStoreDirectory, targetSettings, historyAlreadyCleared);
                mInternetIsAvailable = true;
			}
			catch (NetworkCommunicationException ex)
			{
				// A network failure marks the internet as unavailable for the pre-download step
				// and tries shared downloads. If that works, deliveryPackages and newServerTime
				// come from shared downloads instead, and the internet flag stays false.
				mInternetIsAvailable = false;
				mLog.Warning("Failed to get packages.. trying shared downloads if it's enabled", ex);

                //Try to fetch from another server
                if (TryAlternateGetDeliveryPackages(persistenceStoreDirectory, out deliveryPackages, out newServerTime))
                {
                    //"Just fall through"
                }
                else
                {
                    // Both failure paths clear the checking flag before rethrowing, so a failed
                    // fetch is not mistaken for an interrupted one on the next check.
                    deliveryTargetDataAccessor.IsCheckingForUpdates = false;
                    throw;    
                }
			}
			catch
			{
                deliveryTargetDataAccessor.IsCheckingForUpdates = false;
				throw;
			}

            asyncOp.Post(OnCheckForUpdatesProgressChangedEvent, new CheckForUpdatesProgressChangedEventArgs(40, null));

            if (mCancelCurrentAction.WaitOne(0, true))
            {
                mLog.Info("Canceling package processing");
                userCanceled = true;
                return;
            }
            // Each package is added on its own; if one add fails, it is logged and the rest are
            // still stored.
            if (deliveryPackages.Length > 0)
            {
                mLog.Debug("Processing packages");
                DeliveryPackageDataAccessor deliveryPackageDataAccessor = new DeliveryPackageDataAccessor(persistenceStoreDirectory);
                foreach (DeliveryPackageData packageData in deliveryPackages)
                {
                    try
                    {
                        mLog.Debug("Adding package " + packageData.GetUniqueId());
                        deliveryPackageDataAccessor.AddDeliveryPackage(packageData);
                    }
                    #region exception handling
                    catch (Exception ex)
                    {
                        mLog.Error(String.Format(CultureInfo.InvariantCulture, "Failed to add package '{0}'.", packageData.GetUniqueId()), ex);
                        //Log it but keep going..
                    }
                    #endregion
                }
            }
            // newServerTime is null only when the shared-downloads source supplied no time. In
            // that case the last-check times are left as they were.
            if (newServerTime != null)
            {
                SetLastServerCheck(targets, (DateTime)newServerTime, deliveryTargetDataAccessor);
            }
            deliveryTargetDataAccessor.IsCheckingForUpdates = false;
        }

        /// <summary>
        /// Fails fast, with the same exception type as a server failure, when the OS reports no
        /// internet connection.
        /// </summary>
        private void AssertNetworkIsAvailable()
        {
            if (!OSUtilities.IsConnectedToInternet)
                throw new NetworkCommunicationException("The network is not available.");
        }

        /// <summary>
        /// Tries to get delivery packages in a second way, if possible.
        /// </summary>
        /// <param name="persistenceStore"></param>
        /// <param name="packages"></param>
        /// <param name="lastServerCheck"></param>
        /// <returns>True if successed, false if not</returns>
        private bool TryAlternateGetDeliveryPackages(string persistenceStore, out DeliveryPackageData[] packages, out DateTime? lastServerCheck)
        {
            // Returns true only for a shared-downloads client whose shared fetch succeeds. Any
            // exception is logged and turned into false, so the caller rethrows the original
            // server error.
            lastServerCheck = null;
            packages = null;

            try
            {
                ApplicationSettings settings = ConfigurationManager.GetSettings(mApplicationId);
                if (settings.SharedDownloadsClient)
                {
                    mLog.Info("Server not available - so using shared downloads to get messages");
                    packages = GetSharedDeliveryPackages(persistenceStore, out lastServerCheck);
                    mLog.Info("Got " + packages.Length + " from another server");
                    return true;
                }
                else
                {
                    mLog.Info("Server not available - but not a shared downloads client");
                    return false;
                }
            }
            #region exception handling
            catch (Exception ex)
            {
                mLog.Error("Error trying alternate method of getting delivery packages", ex);
            }
            #endregion

            return false;
        }

        /// <summary>
        /// Gets the applicable updates without the licence filter and has each Installer among them
        /// download its pre-installation files, posting progress from 50 toward 100. With no
        /// updates, it posts 100 at once.
        /// </summary>
        private void DownloadPreInstallationFiles(AsyncOperation asyncOp, bool userSolicited, out bool userCanceled)
        {
            mLog.Debug("Entering DownloadPreInstallationFiles");
            userCanceled = false;

            Collection<UpdatePackage> packages = GetApplicableUpdates();
            if (packages.Count == 0)
            {
                mLog.Debug("There are no applicable updates - so there's nothing to download");
                asyncOp.Post(OnCheckForUpdatesProgressChangedEvent, new CheckForUpdatesProgressChangedEventArgs(100, null));
                return;
            }

            for (int i = 1; i <= packages.Count; i++)
            {
                // userCanceled comes from the previous iteration's installer, so a cancel stops
                // the loop before the next package. Progress for the installer that saw the cancel
                // has already been posted.
                if (userCanceled)
                {
                    mLog.Debug("Canceling during prereq download");
                    return;
                }

                // Packages that are not Installer instances still count toward progress but
                // download nothing.
                Installer installer = packages[i - 1] as Installer;
                if (installer != null)
                {
                    DownloadInstallerPreInstallationFiles(installer, userSolicited, out userCanceled);
                }

                // Integer progress for package i of n is mapped into the upper half of the range.
                // With 3 packages, i=1 gives 33 and 50+16=66, i=2 gives 66 and 83, and i=3 gives
                // 100 and 100.
                int progressForIteration = (i * 100) / packages.Count;
                int actualProgress = 50 + (progressForIteration / 2);
                asyncOp.Post(OnCheckForUpdatesProgressChangedEvent, new CheckForUpdatesProgressChangedEventArgs(actualProgress, null));
            }
        }

        /// <summary>
        /// Wires OnCancelAsync to this installer, runs its pre-installation download with the
        /// current internet flag, then unwires it. Errors are logged and swallowed, so one failing
        /// installer does not stop the check. If the cancel event is already set, the method
        /// returns at once with userCanceled true.
        /// </summary>
        private void DownloadInstallerPreInstallationFiles(Installer installer, bool userSolicited, out bool userCanceled)
        {
            mLog.Debug("DownloadInstallerPreInstallationFiles for " + installer.GetUniqueId());

            lock (mCancelSyncRoot)
            {
                if (mCancelCurrentAction.WaitOne(0, true))
                {
                    mLog.Info("Canceling download");
                    userCanceled = true;
                    return;
                }
                else
                {
                    userCanceled = false;
                    OnCancelAsync = installer.CancelAsync;
                }
            }

            #region download prereqs
            try
            {
                mLog.Debug("Downloading prerequisites for " + installer.GetUniqueId());
                installer.DownloadPreInstallationFiles(userSolicited, mInternetIsAvailable, out userCanceled);
                if (userCanceled)
                {
                    mLog.Debug("User Canceled during installer.DownloadPreInstallationFiles");
                }
                else
                {
                    mLog.Debug("Downloaded prerequisites for " + installer.GetUniqueId());
                }
            }
            #region exception handling
            catch (Exception ex)
            {
                //Log it, but move on..
                mLog.Error("Failed to download prereqs for " + installer.GetUniqueId(), ex);
            }
            #endregion

            // Reached after a success and after a swallowed error, so a later CancelAsync no
            // longer targets this installer.
            lock (mCancelSyncRoot)
            {
                OnCancelAsync = null;
            }
            #endregion
        }

        private Collection<UpdatePackage> GetApplicableUpdates()
        {
            mLog.Debug("Getting applicable updates");
            Collection<UpdatePackage> updates = DoGetAvailableUpdates(false);
            mLog.Debug("Returning " + updates.Count + " updates");
            return updates;
        }

        #endregion

        #region Get Messages

        /// <summary>
        /// Builds one settings object per target, keyed by the target's server channel id and
        /// carrying the application id. The four publishing-phase flags are read from the store for
        /// the application id, for application and component targets alike, so every target shares
        /// the application's phase settings.
        /// </summary>
        private DeliveryTargetSettings[] GetDeliveryTargetSettings(DeliveryTarget[] deliveryTargets, DeliveryTargetDataAccessor dataAccessor)
        {
            List<DeliveryTargetSettings> settings = new List<DeliveryTargetSettings>();
            foreach (DeliveryTarget target in deliveryTargets)
            {
                mLog.Debug("Found target: " + target.Name);

                DeliveryTargetSettings targetSetting = new DeliveryTargetSettings(target.ChannelIdFromServer);
                targetSetting.ApplicationId = mApplicationId;

                ApplicationDescriptor applicationDescriptor = target as ApplicationDescriptor;
                if (applicationDescriptor != null)
                {
                    targetSetting.AuthorPhaseSupported = dataAccessor.IsPhaseSupported(mApplicationId, DeliveryPackagePublishingPhase.Author);
                    targetSetting.LivePhaseSupported = dataAccessor.IsPhaseSupported(mApplicationId, DeliveryPackagePublishingPhase.Live);
                    targetSetting.TestPhaseSupported = dataAccessor.IsPhaseSupported(mApplicationId, DeliveryPackagePublishingPhase.Test);
                    targetSetting.VerifiedPhaseSupported = dataAccessor.IsPhaseSupported(mApplicationId, DeliveryPackagePublishingPhase.Verified);
                }

                ComponentDescriptor componentDescriptorBase = target as ComponentDescriptor;
                if (componentDescriptorBase != null)
                {
                    targetSetting.AuthorPhaseSupported = dataAccessor.IsPhaseSupported(mApplicationId, DeliveryPackagePublishingPhase.Author);
                    targetSetting.LivePhaseSupported = dataAccessor.IsPhaseSupported(mApplicationId, DeliveryPackagePublishingPhase.Live);
                    targetSetting.TestPhaseSupported = dataAccessor.IsPhaseSupported(mApplicationId, DeliveryPackagePublishingPhase.Test);
                    targetSetting.VerifiedPhaseSupported = dataAccessor.IsPhaseSupported(mApplicationId, DeliveryPackagePublishingPhase.Verified);
                }

                settings.Add(targetSetting);
            }

            mLog.Debug("Got " + settings.Count + " target settings");
            return settings.ToArray();
        }

        /// <summary>
        /// Application targets record the time at application level, and component targets record
        /// it under their own component id.
        /// </summary>
        private void SetLastServerCheck(DeliveryTarget[] deliveryTargets, DateTime lastServerCheck, DeliveryTargetDataAccessor dataAccessor)
        {
            mLog.Debug("Setting last server check to " + lastServerCheck);

            foreach (DeliveryTarget target in deliveryTargets)
            {
                ApplicationDescriptor applicationDescriptor = target as ApplicationDescriptor;
                if (applicationDescriptor != null)
                {
                    dataAccessor.SetLastServerCheck(mApplicationId, lastServerCheck);
                }

                ComponentDescriptor componentDescriptorBase = target as ComponentDescriptor;
                if (componentDescriptorBase != null)
                {
                    dataAccessor.SetLastServerCheck(mApplicationId, componentDescriptorBase.GetComponentId(), lastServerCheck);
                }
            }
        }

        /// <summary>
        /// Shared-downloads fetch. It asserts connectivity, sends the application id along with the
        /// unique ids of every package already in the local store, and returns what the service
        /// hands back together with the service's last-server-check time.
        /// </summary>
        private DeliveryPackageData[] GetSharedDeliveryPackages(string dataDirectory, out DateTime? lastServerCheck)
        {
            mLog.Debug("Asserting network availability");
            AssertNetworkIsAvailable();

            DeliveryPackageBaseDataAccessor packageDataAccessor = new DeliveryPackageBaseDataAccessor(dataDirectory);
            
            DeliveryPackageData[] currentPackages = packageDataAccessor.GetDeliveryPackages(null);
            List<string> currentPackageNames = new List<string>();
            foreach (DeliveryPackageData currentPackage in currentPackages)
            {
                currentPackageNames.Add(Client.BusinessLogic.Specific.SharedDownloads.Utilities.GetUniqueId(currentPackage));
            }

            CachedFileClientServiceProxy cachedFileService = new CachedFileClientServiceProxy();
            DeliveryPackageData[] newPackages = cachedFileService.GetDeliveryPackages(mApplicationId, currentPackageNames.ToArray(), out lastServerCheck);
            mLog.Debug("Got " + newPackages.Length.ToString(NumberFormatInfo.InvariantInfo) + " packages from Shared Downloads server(s)");

            return newPackages;
        }

        /// <summary>
        /// Fetches packages from the configured message server through MessageManager. HTTP errors
        /// become NetworkCommunicationException, so GetLatestMessages treats them as network
        /// failures and can fall back to shared downloads. Content-mismatch errors lose their inner
        /// exception and carry the UnknownError status.
        /// </summary>
        private DeliveryPackageData[] GetDeliveryPackages(string dataDirectory, DeliveryTargetSettings[] settings, bool clearMessageHistory)
        {
            ApplicationSettings applicationSettings = ConfigurationManager.GetSettings(mApplicationId);

            string server = applicationSettings.MessageServer;

            MessageManager messageManager = new MessageManager();

            //Fail in less than the 240 seconds it takes the .NET stack to time out..
            if (applicationSettings.SharedDownloadsClient && !GetHttpClient().CanConnect(new Uri(server), 5000))
            {
                // For shared-downloads clients, a 5000 ms reachability probe runs first. An
                // unreachable server is therefore reported quickly, and the caller can start the
                // shared-downloads fallback without waiting for the full request timeout.
                throw new NetworkCommunicationException("Timed out connecting to server.");
            }

            try
            {
                #region Clear existing messages
                // Clears stored messages for the application's channel and for each component's
                // channel, taken from the stored descriptor regardless of this instance's targets.
                if (clearMessageHistory)
                {
                    ApplicationDescriptor applicationDescriptor = ApplicationDescriptor.FromDatabase(mApplicationId);
                    messageManager.ClearMessages(dataDirectory, applicationDescriptor.ChannelIdFromServer);

                    foreach (ComponentDescriptor componentDescriptor in applicationDescriptor.Components)
                    {
                        messageManager.ClearMessages(dataDirectory, componentDescriptor.ChannelIdFromServer);
                    }
                }
                #endregion

                DeliveryPackageData[] packages = messageManager.GetDeliveryPackagesFromServer(dataDirectory, server, settings);
                mLog.Debug("Got " + packages.Length.ToString(NumberFormatInfo.InvariantInfo) + " packages from " + server);
                return packages;
            }
            #region exception handling
            catch (HttpException networkEx)
            {
                if (networkEx is ContentLengthMismatchException || networkEx is UnexpectedContentException)
                {
                    throw new NetworkCommunicationException(WebExceptionStatus.UnknownError, networkEx.Message);
                }
                else
                {
                    throw new NetworkCommunicationException(networkEx.Message, networkEx);
                }
            }
            #endregion
        }

        #endregion

        #region check for updates
        /// <summary>
        /// Uses the licence-filtered list, so a package whose licence text is missing counts
        /// neither as available nor as needing a download. Example: three packages in phases
        /// DownloadCompleted, ReadyToDownload and DownloadCompleted give true, with
        /// downloadRequired true.
        /// </summary>
        private bool DetermineIfUpdatesAreAvailable(out bool downloadRequired)
        {
            Collection<UpdatePackage> updates = DoGetAvailableUpdates(true);
            bool updatesAvailable = updates.Count > 0;
            if (updatesAvailable)
            {
                downloadRequired = false;
                foreach (UpdatePackage package in updates)
                {
                    if (package.DownloadPhase != DeliveryPackageDownloadPhase.DownloadCompleted)
                    {
                        downloadRequired = true;
                        break;
                    }
                }
            }
            else
            {
                downloadRequired = false;
            }
            return updatesAvailable;
        }

        /// <summary>
        /// Get the available updates
        /// </summary>
        /// <param name="hidePackagesWithMissingEulas">
        ///     If true, this will exclude packages that have an EULA to accept but the EULA can not be read from the cache.
        /// </param>
        /// <returns>The collection of update packages available after first doing some necessary filtering.</returns>
        private Collection<UpdatePackage> DoGetAvailableUpdates(bool hidePackagesWithMissingEulas)
        {
            // Reads the stored updates for the targets and converts each to an UpdatePackage. It
            // drops records that fail conversion and, when asked, packages with an unreadable
            // licence agreement. It then returns what
            // UpdatePackageApplicabilityManager.DetermineUpdatePackageSequence makes of the
            // packages that remain.
            DeliveryTarget[] targets = GetAssociatedDeliveryTargets();
            if (targets.Length == 0)
            {
                mLog.Info("There are no associated targets to get available updates for.");
                return new Collection<UpdatePackage>();
            }

            string persistenceStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(mApplicationId);
            DeliveryPackageDataAccessor dataAccessor = new DeliveryPackageDataAccessor(persistenceStoreDirectory);
            DeliveryPackageData[] deliveryPackages = dataAccessor.GetUpdates(targets);
            Collection<UpdatePackage> packages = new Collection<UpdatePackage>();
            foreach (DeliveryPackageData deliveryPackage in deliveryPackages)
            {
                try
                {
                    // A record that fails conversion or the cast to UpdatePackage is logged and
                    // skipped, and the loop carries on with the next record.
                    UpdatePackage package = (UpdatePackage)DataConverter.Convert(deliveryPackage, mApplicationId);
                    // Applied only when hidePackagesWithMissingEulas is true: a package that
                    // declares a licence agreement but whose text is null is logged and skipped.
                    if (hidePackagesWithMissingEulas && package.HasEndUserLicenseAgreement && package.EndUserLicenseAgreement == null)
                    {
                        mLog.Error("Skipping " + package.GetUniqueId() + " because the EULA is not present.");
                        continue;
                    }

                    packages.Add(package);
                }
                #region exception handling
                catch (Exception ex)
                {
                    mLog.Error("Failed to process DeliveryPackageData.", ex);
                }
                #endregion
            }

            return UpdatePackageApplicabilityManager.DetermineUpdatePackageSequence(new ReadOnlyCollection<UpdatePackage>(packages));
        }

        #endregion

        #region Install Updates

        /// <summary>
        /// Parameterless callback type for the cancel, pause and resume forwarders.
        /// </summary>
        private delegate void GenericEventHandler();

        /// <summary>
        /// Install counterpart of RunDownloader. It scales installer progress into this installer's
        /// slice, forwards pause, resume and cancel while the install runs, and returns the
        /// InstallCompleted args. The pause event is checked before the cancel event, so an
        /// installer started while paused begins paused.
        /// </summary>
        private InstallCompletedEventArgs RunInstaller(Installer installer, AsyncOperation asyncOp, int progressSegment, int overallProgress, IWin32Window ownerWindow)
        {
            InstallCompletedEventArgs toReturn = null;
            bool reportProgress = true;
            try
            {
                installer.ProgressChanged += delegate(object sender, InstallProgressChangedEventArgs args)
                {
                    if (!reportProgress)
                    {
                        return;
                    }
                    // Same scaling as for downloads: a slice of 25 at 40 percent posts
                    // overallProgress + 10. WaitingForInstallerService is passed through unchanged
                    // in the progress args.
                    int progress = (int)((double)progressSegment * (double)((double)args.ProgressPercentage * .01));
                    InstallUpdatesProgressChangedEventArgs progressArgs = new InstallUpdatesProgressChangedEventArgs(progress + overallProgress, null, args.WaitingForInstallerService);
                    asyncOp.Post(OnInstallUpdatesProgressChangedEvent, progressArgs);
                };

                installer.InstallCompleted += delegate(object sender, InstallCompletedEventArgs args)
                {
                    toReturn = args;
                };

                lock (mPauseSyncRoot)
                {
                    OnPauseAsync = installer.PauseAsync;
                    OnResumeAsync = installer.ResumeAsync;

                    // Applies a pause that was requested before this installer existed, because
                    // PauseInstallAsync only reaches the installer wired at that moment.
                    if (mPauseCurrentAction.WaitOne(0, true))
                    {
                        installer.PauseAsync();
                    }
                }

                lock (mCancelSyncRoot)
                {
                    if (mCancelCurrentAction.WaitOne(0, true))
                    {
                        mLog.Info("Canceling install");
                        toReturn = new InstallCompletedEventArgs(null, true, RestartType.None, false);
                        return toReturn;
                    }
                    else
                    {
                        OnCancelAsync = installer.CancelAsync;
                    }
                }

                bool executionNeeded;

                // Runs synchronously on the worker thread. toReturn is filled by the
                // InstallCompleted handler if that event fires during this call.
                installer.Install(true, ownerWindow, out executionNeeded);

                lock (mCancelSyncRoot)
                {
                    OnCancelAsync = null;
                }

                lock (mPauseSyncRoot)
                {
                    OnPauseAsync = null;
                    OnResumeAsync = null;
                }
            }
            #region exception handling
            catch (Exception installException)
            {
                mLog.Error("Failed to install " + installer.GetUniqueId(), installException);
                // If InstallCompleted delivered a result before the exception, that result is kept
                // rather than replaced by an error.
                if (toReturn == null)
                    toReturn = new InstallCompletedEventArgs(installException, false, RestartType.None, false);
            }
            #endregion
            finally
            {
                reportProgress = false;
            }
            return toReturn;
        }

        #endregion

        #region Get Available Startup Updates

        /// <summary>
        /// Startup updates are a filtered view of the available updates, and the result is empty
        /// when there are no targets. Packages with a declined licence are dropped and critical
        /// packages are always kept. Other packages are kept only when no remind-me-later date lies
        /// in the future; then any package qualifies under AutoCheck, but under other settings only
        /// fully downloaded ones do.
        /// </summary>
        private Collection<UpdatePackage> DoGetAvailableStartupUpdates(bool hidePackagesWithMissingEulas)
        {
            Collection<UpdatePackage> packages = new Collection<UpdatePackage>();

            DeliveryTargetDataAccessor deliveryTargetDataAccessor = new DeliveryTargetDataAccessor(ApplicationDescriptor.GetExistingPersistentStoreDirectory(mApplicationId));
            AutomaticUpdateSetting automaticUpdateSetting = deliveryTargetDataAccessor.GetAutomaticUpdateSetting(mApplicationId);
            // Startup updates are offered only under AutoCheck or AutoInstall; Disabled and
            // AskUserToCheck always return an empty list.
            if (automaticUpdateSetting == AutomaticUpdateSetting.Disabled || automaticUpdateSetting == AutomaticUpdateSetting.AskUserToCheck)
            {
                return packages;
            }

            DeliveryTarget[] targets = GetAssociatedDeliveryTargets();
            if (targets.Length == 0)
            {
                mLog.Info("There are no associated targets to get available startup updates for.");
                return packages;
            }

            DateTime? remindMeLaterDateTime = deliveryTargetDataAccessor.GetRemindMeLaterDate(mApplicationId);
            // Active only while the stored date is later than now; a null or past date lets
            // non-critical updates through.
            bool isRemindMeLaterTimeActive = (remindMeLaterDateTime != null && ((DateTime)remindMeLaterDateTime).CompareTo(DateTime.Now) > 0);

            Collection<UpdatePackage> availableUpdates = DoGetAvailableUpdates(hidePackagesWithMissingEulas);
            foreach (UpdatePackage package in availableUpdates)
            {
                try
                {
                    // A package whose licence agreement was declined is never a startup update,
                    // even if it is critical.
                    if (package.HasEndUserLicenseAgreement && package.IsEndUserLicenseAgreementDeclined)
                    {
                        continue;
                    }
                    // Critical packages bypass both the remind-me-later date and the
                    // download-phase rule.
                    if (package.Importance == UpdateImportance.Critical)
                    {
                        packages.Add(package);
                    }
                    else if (!isRemindMeLaterTimeActive)
                    {
                        // Example under a setting other than AutoCheck, with no active reminder: a
                        // non-critical package still at ReadyToDownload is left out, while the
                        // same package at DownloadCompleted is included.
                        if (automaticUpdateSetting == AutomaticUpdateSetting.AutoCheck)
                        {
                            packages.Add(package);
                        }
                        else if (package.DownloadPhase == DeliveryPackageDownloadPhase.DownloadCompleted)
                        {
                            packages.Add(package);
                        }
                    }
                }
                #region exception handling
                catch (Exception ex)
                {
                    mLog.Error("Failed to process available update '" + package.UniqueId + "'.", ex);
                }
                #endregion
            }

            return packages;
        }

        #endregion

        #region Get Recent Update Activities

        /// <summary>
        /// Returns the unacknowledged install activities for the targets as UpdateActivity items.
        /// The typed foreach casts each element, so an element of another type makes the call
        /// throw.
        /// </summary>
        private ReadOnlyCollection<UpdateActivity> DoGetRecentUpdateActivities()
        {
            DeliveryTarget[] targets = GetAssociatedDeliveryTargets();
            if (targets.Length == 0)
            {
                mLog.Info("There are no associated targets to get recent update activities for.");
                return new ReadOnlyCollection<UpdateActivity>(new List<UpdateActivity>());
            }

            string persistenceStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(mApplicationId);
            DeliveryPackageDataAccessor dataAccessor = new DeliveryPackageDataAccessor(persistenceStoreDirectory);
            List<UpdateActivity> converted = new List<UpdateActivity>();
            foreach (UpdateActivity activity in dataAccessor.GetUnacknowledgedInstallActivities(targets))
            {
                converted.Add(activity);
            }
            return new ReadOnlyCollection<UpdateActivity>(converted);
        }

        #endregion

        #region Misc Methods

        /// <summary>
        /// Passes the targets to UploadDiagnosticDataWorker with the two flags. Nothing is uploaded
        /// when there are no targets.
        /// </summary>
        internal void UploadDiagnosticData(bool checkConnection, bool randomize)
        {
            mLog.Method(MethodBase.GetCurrentMethod(),checkConnection,randomize);

            DeliveryTarget[] targets = GetAssociatedDeliveryTargets();

            if (targets.Length == 0)
            {
                mLog.Info("There are no associated targets to upload diagnostic data for.");
                return;
            }

            UploadDiagnosticDataWorker worker = new UploadDiagnosticDataWorker(mApplicationId);
            worker.CheckConnection = checkConnection;
            worker.Randomize = randomize;
            worker.UploadDiagnosticData(targets);
        }

        /// <summary>
        /// Finds the component whose domain, name, platform, parent name and version all equal the
        /// package's delivery target, ignoring case. Returns null when none match or when the
        /// lookup throws.
        /// </summary>
        internal string GetComponentIdForPackage(UpdatePackage package)
        {
            try
            {
                ApplicationDescriptor existingApplicationDescriptor = ApplicationDescriptor.FromDatabase(mApplicationId);

                foreach (ComponentDescriptor component in existingApplicationDescriptor.Components)
                {
                    if (string.Compare(component.Domain, package.DeliveryTarget.Domain, StringComparison.InvariantCultureIgnoreCase) == 0
                        && string.Compare(component.Name, package.DeliveryTarget.Name, StringComparison.InvariantCultureIgnoreCase) == 0
                        && string.Compare(component.Platform, package.DeliveryTarget.Platform, StringComparison.InvariantCultureIgnoreCase) == 0
                        && string.Compare(component.ParentName, package.DeliveryTarget.ParentName, StringComparison.InvariantCultureIgnoreCase) == 0
                        && string.Compare(component.Version, package.DeliveryTarget.Version, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return component.GetComponentId();
                    }
                }
            }
            catch (Exception ex)
            {
                mLog.Error("Failed to get componentId for package '" + package.DisplayTitle + "'.", ex);
            }
            return null;
        }

        /// <summary>
        /// Returns true only when every way out fails: the OS major version is 6 or later, the user
        /// cannot be elevated to an administrator, at least one package is still ReadyToDownload,
        /// and the ElevatedBitsFileTransferorProxy is not available.
        /// </summary>
        private bool WillDownloadFailIfUserElevates(Collection<UpdatePackage> packages)
        {
            //If not Vista or greater, download will not fail
            if (Environment.OSVersion.Version.Major < 6)
            {
                return false;
            }

            //If UAC is enabled and user can be elevated to admin then download will not fail.
            bool? isUserAdminElevatable = WindowsUtilities.IsCurrentUserElevatableToAnAdmin();
            if (isUserAdminElevatable != null && isUserAdminElevatable == true)
            {
                return false;
            }

            //If no package still has to start downloading then download will not fail
            //Note: Complete download does not have any checks with respect to elevation.
            bool anyDownloadRequired = false;
            // Only the ReadyToDownload phase counts; packages in any other phase do not trigger
            // the remaining checks.
            foreach (UpdatePackage package in packages)
            {
                //Download would commence if any of the packages has not started downloading
                if (package.DownloadPhase == DeliveryPackageDownloadPhase.ReadyToDownload)
                {
                    anyDownloadRequired = true;
                    break;
                }
            }

            //If no download is required to complete the process - return as per not failure condition.
            if (anyDownloadRequired == false)
            {
                return false;
            }

            //At this point. If ElevatedBitsFileTransferor is available, download would certainly not fail.
            ElevatedBitsFileTransferorProxy proxy = new ElevatedBitsFileTransferorProxy();
            if (proxy.Available)
            {
                return false;
            }

            //If there is no way to mitigate - its a failed condition.
            mLog.Warning("The download will fail if the user elevates (ESD000754).");
            return true;
        }

        #endregion

        #endregion
    }
}
