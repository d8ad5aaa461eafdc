/*
 * Describes one downloadable content package and drives getting its files onto disk. Internal
 * setters fill the package's metadata, and the public getters validate it and pick the localized
 * title, summary, release notes and license agreement. Download decides between reusing a recorded
 * download job, finishing a job that already ended, or starting a new job. A failed job-based
 * attempt falls back to a direct HttpClient transfer. DataAccessor records each job and logs each
 * outcome, and a lock-guarded flag plus handler lets CancelAsync stop whichever file manager is
 * currently running.
 */
using System;
using System.Collections.Generic;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using System.Security.Cryptography;
using Intuit.Jalrato.Esd.Core.Portable.Logging;
using System.Reflection;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific;
using System.Collections.ObjectModel;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess;
using System.ComponentModel;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Globalization;
using Intuit.Jalrato.Esd.Core.Specific.Logging;
using System.Diagnostics;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Core.Specific.Utilities;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.Exceptions;
using Intuit.Jalrato.Esd.Client.DataAccess.Specific.Exceptions;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.Bits;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
using System.Collections.Specialized;
using System.Drawing;

namespace Intuit.Jalrato.Esd.WinClient.Api.Content
{
    /// <summary>
    /// Abstract base class; subclasses supply ExtensionProperties, dependency ids and
    /// DownloadedContentSizeInBytes. Everything else here works from fields filled through the
    /// internal setters, so a package must be populated before its public getters are read.
    /// </summary>
    public abstract class DeliveryPackage : IDeliveryPackage
    {
        #region Member Variables

        /// <summary>
        /// One logger shared by all instances, created for the declaring type found through
        /// reflection.
        /// </summary>
        private static ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);
        private Version mMinimumSupportedClientVersion;
        private string mApplicationId;
        private DeliveryTargetData mDeliveryTarget;
        private string mInternalName;
        private string mDomain;
        /// <summary>
        /// Nullable so that an unset version can be told apart from zero; the public getters throw
        /// when these are still null.
        /// </summary>
        private int? mMajorVersion;
        private int? mMinorVersion;
        private string mDefaultLocale;
        private DeliveryPackagePublishingPhase mPublishingPhase;
        private ReadOnlyCollection<CultureInfo> mSupportedLocales;
        private LocalizedText[] mDisplayTitle;
        private String mOverriddenDisplayTitle;
        private DateTime mPublishDateTime;
        private DateTime? mValidFromDateTime;
        private DateTime? mValidToDateTime;
        internal LocalizedText[] mSummary;
        private String mOverriddenSummary;
        private bool mReleaseNotesLinkVisible;
        /// <summary>
        /// Caches one data accessor per application id for this instance, so repeated DataAccessor
        /// reads reuse the same object instead of looking up the persistent store again.
        /// </summary>
        private Dictionary<string, DeliveryPackageDataAccessor> mDataAccessorCache = new Dictionary<string, DeliveryPackageDataAccessor>();
        private Dictionary<string, string> mApplicationPersistenceStoreCache = new Dictionary<string, string>();
        /// <summary>
        /// Taken from the thread's UI culture when the instance is created and not checked against
        /// SupportedLocales; only the CurrentLocale setter enforces that list.
        /// </summary>
        private CultureInfo mCurrentLocale = CultureInfo.CurrentUICulture;
        private Icon mIcon;
        /// <summary>
        /// Set by CancelAsync and read under mCancelSyncRoot; nothing in this class sets it back to
        /// false, so after one cancel every later SetOnCancelAsync call on this instance refuses
        /// new work.
        /// </summary>
        private bool mCancelCurrentAction = false;
        private object mCancelSyncRoot = new object();
        /// <summary>
        /// Holds the CancelAsync of the file manager doing the current download, so a cancel
        /// request can reach it.
        /// </summary>
        private GenericEventHandler OnCancelAsync;
        private FileContentData mFileContent;

        #endregion

        #region Constructor

        internal DeliveryPackage()
        { }

        #endregion

        #region Internal Properties

        internal System.Version MinimumSupportedClientVersion
        {
            get { return mMinimumSupportedClientVersion; }
            set { mMinimumSupportedClientVersion = value; }
        }

        /// <summary>
        /// The setter rejects null or empty ids. Like most members here, it logs any exception,
        /// rethrows those already derived from BaseException, and wraps all others in
        /// GeneralException, so callers only see that family.
        /// </summary>
        internal string ApplicationId
        {
            get { return mApplicationId; }
            set
            {
                try
                {
                    ParamValidator.CheckIsNotNullOrEmptyString(value, "ApplicationId");
                    mApplicationId = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
        }
        /// <summary>
        /// Reads the application settings on every access; the HttpClient mode makes downloads skip
        /// job tracking and go straight to a direct transfer.
        /// </summary>
        private ServerLoggingMode LoggingMode
        {
            get
            {
                ApplicationSettings appSettings = ConfigurationManager.GetSettings(mApplicationId);
                return appSettings.ServerLoggingMode;
            }

        }

        internal DeliveryTargetData DeliveryTarget
        {
            get { return mDeliveryTarget; }
            set { mDeliveryTarget = value; }
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Builds the package folder from the content directory for the application and delivery
        /// target, plus the internal name and a "v"-prefixed major version; with internal name
        /// "Pkg" and major version 3 the tail is "Pkg\v3". Minor versions of one major version
        /// therefore share a folder.
        /// </summary>
        private string GetPackageRootDirectory()
        {
            string userPackageDirectory = ClientDirectoryUtilities.GetContentFileDirectory(mApplicationId, mDeliveryTarget);
            return Path.Combine(userPackageDirectory, mInternalName + "\\v" + mMajorVersion);            
        }

        /// <summary>
        /// Files are kept in the "F" subfolder of the package root; GetFileManager points new
        /// downloads there.
        /// </summary>
        internal string GetFilesSubDirectory()
        {
            return GetSubDirectory("F");
        }

        internal string GetSubDirectory(string subDir)
        {
            string rootDir = GetPackageRootDirectory();
            return Path.Combine(rootDir, subDir);
        }

        /// <summary>
        /// Gives root\subRoot\locale, for example root\E\fr-FR for a French license agreement.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected string GetLocalizedSubdirectory(string subRoot, string locale)
        {
            string subRootDir = Path.Combine(GetPackageRootDirectory(), subRoot);
            subRootDir = Path.Combine(subRootDir, locale);

            return subRootDir;
        }

        #endregion internal methods 
        #region Internal API instead of server DataAccessor

        /// <summary>
        /// Looks up the accessor by the current ApplicationId on every read, so changing
        /// ApplicationId later gives a separate accessor instead of the cached one.
        /// </summary>
        internal DeliveryPackageDataAccessor DataAccessor
        {
            get
            {
                if (mDataAccessorCache.ContainsKey(ApplicationId))
                    return mDataAccessorCache[ApplicationId];

                var applicationPersistentStore = ApplicationDescriptor.GetExistingPersistentStoreDirectory(ApplicationId);
                var dataAccessor = new DeliveryPackageDataAccessor(applicationPersistentStore);
                mDataAccessorCache.Add(ApplicationId, dataAccessor);
                return dataAccessor;
            }
        }
        /// <summary>
        /// Same per-application caching as DataAccessor, but it stores the store directory path
        /// itself; the job-based download calls pass it to the file manager.
        /// </summary>
        internal string ApplicationPersistenceStore
        {
            get
            {
                if (mApplicationPersistenceStoreCache.ContainsKey(ApplicationId))
                    return mApplicationPersistenceStoreCache[ApplicationId];
                var applicationPersistentStore = ApplicationDescriptor.GetExistingPersistentStoreDirectory(ApplicationId);
                mApplicationPersistenceStoreCache.Add(ApplicationId, applicationPersistentStore);
                return applicationPersistentStore;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the unique Id.
        /// </summary>
        /// <value>The unique Id.</value>
        internal String GetUniqueId()
        {
            // Joins the delivery target and package fields with "~"; for domain D, parent P, name
            // N, version 1, platform W, internal name Pkg and versions 2.5 this gives
            // "D~P~N~1~W~Pkg~2~5". A null part joins as an empty string, because string
            // concatenation treats null that way.
            var id = mDeliveryTarget.Domain + "~" + mDeliveryTarget.ParentName + "~" + mDeliveryTarget.Name + "~" + mDeliveryTarget.Version + "~" + mDeliveryTarget.Platform + "~" +
                mInternalName + "~" + mMajorVersion + "~" + mMinorVersion;
            return id;
        }
        /// <summary>
        /// Checks that the delivery target fields, the internal name and both version numbers are
        /// set before building the id, so callers get a validation error instead of an id with
        /// empty parts. GetUniqueId itself does no checks and is used directly in log messages.
        /// </summary>
        public string UniqueId
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    ParamValidator.CheckIsNotNullOrEmptyString(mDeliveryTarget.Domain, "Domain");
                    ParamValidator.CheckIsNotNullOrEmptyString(mDeliveryTarget.Name, "Name");
                    ParamValidator.CheckIsNotNullOrEmptyString(mDeliveryTarget.Version, "Version");
                    ParamValidator.CheckIsNotNullOrEmptyString(mDeliveryTarget.Platform, "Platform");
                    ParamValidator.CheckIsNotNullOrEmptyString(mInternalName, "InternalName");
                    ParamValidator.CheckIsNotNull(mMajorVersion, "MajorVersion");
                    ParamValidator.CheckIsNotNull(mMinorVersion, "MinorVersion");

                    return GetUniqueId();
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }

            }
        }

        /// <summary>
        /// Gets the uniqueIdentifier that doesn't depend on version.
        /// This should only be used to search for other packages that may
        /// conflict with the content user is trying to acquire, which is probably
        /// the only way any of this information is useful.
        /// </summary>
        public String VersionIndependentId
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    ParamValidator.CheckIsNotNullOrEmptyString(mDeliveryTarget.Domain, "Domain");
                    ParamValidator.CheckIsNotNullOrEmptyString(mDeliveryTarget.Name, "Name");
                    ParamValidator.CheckIsNotNullOrEmptyString(mDeliveryTarget.Version, "Version");
                    ParamValidator.CheckIsNotNullOrEmptyString(mDeliveryTarget.Platform, "Platform");
                    ParamValidator.CheckIsNotNullOrEmptyString(mInternalName, "InternalName");

                    return mDeliveryTarget.Domain + "~" + mDeliveryTarget.ParentName + "~" + mDeliveryTarget.Name + "~" + mDeliveryTarget.Version + "~" + mDeliveryTarget.Platform + "~" + mInternalName;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }

            }
        }

        /// <summary>
        /// Gets the internal name.
        /// </summary>
        /// <value>
        /// Internal Name.
        /// </value>
        public string InternalName
        {
            get
            {
                mLog.Method(MethodInfo.GetCurrentMethod());
                return mInternalName;
            }
        }

        /// <summary>
        /// Internal setters like this one fill the metadata after construction; the string ones
        /// reject null or empty values, while the version and date setters accept any value.
        /// </summary>
        internal void SetInternalName(string value)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(value, "InternalName");
            mInternalName = value;
        }


        /// <summary>
        /// Gets the domain.
        /// </summary>
        /// <value>The domain.</value>
        public string Domain
        {
            get
            {
                mLog.Method(MethodInfo.GetCurrentMethod());
                return mDomain;
            }
        }

        internal void SetDomain(string value)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(value, "Domain");
            mDomain = value;
        }

        /// <summary>
        /// Gets the major version.
        /// </summary>
        /// <value>The major version.</value>
        public int MajorVersion
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    return mMajorVersion.Value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
        }

        internal void SetMajorVersion(int value)
        {
            mMajorVersion = value;
        }


        /// <summary>
        /// Gets the minor version.
        /// </summary>
        /// <value>The minor version.</value>
        public int MinorVersion
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    return mMinorVersion.Value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
        }

        internal void SetMinorVersion(int value)
        {
            mMinorVersion = value;
        }


        /// <summary>
        /// Gets the default locale.
        /// </summary>
        /// <value>The default locale.</value>
        public string DefaultLocale
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    // Do "check supported locales" as a way to validate that the value is correct.
                    var myDefaultCulture = new CultureInfo(mDefaultLocale);
                    foreach (var supportedCulture in this.SupportedLocales)
                    {
                        if (supportedCulture.Equals(myDefaultCulture))
                        {
                            return mDefaultLocale;
                        }
                    }

                    throw new ApplicationException("The DefaultLocale: " + mDefaultLocale + " is not supported.");

                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
        }

        internal void SetDefaultLocale(string value)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(value, "DefaultLocale");
            mDefaultLocale = value;
        }

        /// <summary>
        /// Gets the publishing phase.
        /// </summary>
        /// <value>The publishing phase.</value>
        public DeliveryPackagePublishingPhase PublishingPhase
        {
            get
            {
                mLog.Method(MethodInfo.GetCurrentMethod());
                return mPublishingPhase;
            }
        }

        internal void SetPublishingPhase(DeliveryPackagePublishingPhase value)
        {
            mPublishingPhase = value;
        }

        /// <summary>
        /// Gets the supported locales.
        /// </summary>
        /// <value>The supported locales.</value>
        public ReadOnlyCollection<CultureInfo> SupportedLocales
        {
            get
            {
                mLog.Method(MethodInfo.GetCurrentMethod());
                return mSupportedLocales;
            }
        }

        internal void SetSupportedLocales(ReadOnlyCollection<CultureInfo> value)
        {
            mSupportedLocales = value;
        }

        /// <summary>
        /// The setter accepts only a culture equal to one in SupportedLocales and throws
        /// GeneralException for anything else, so the value the localized getters start from stays
        /// in the supported set once it has been set.
        /// </summary>
        public CultureInfo CurrentLocale
        {
            get
            {
                return mCurrentLocale;
            }
            set
            {
                foreach (var culture in this.SupportedLocales)
                {
                    if (culture.Equals(value))
                    {
                        mCurrentLocale = value;
                        return;
                    }
                }
                throw new GeneralException("The value to be set in current locale is not supported.");
            }
        }

        internal LocalizedText[] LocalizedDisplayTitle
        {
            get { return this.mDisplayTitle; }
            set { mDisplayTitle = value; }
        }

        /// <summary>
        /// Gets the display title.
        /// </summary>
        /// <value>The display title.</value>
        public string DisplayTitle
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    if (mDisplayTitle == null)
                    {
                        return "";
                    }
                    return GetLocalizedText(mDisplayTitle);
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Gets or sets the display title to be overridden.
        /// </summary>
        /// <value>String containing overridden display title</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string OverriddenDisplayTitle
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    return mOverriddenDisplayTitle;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);
                    mOverriddenDisplayTitle = value;

                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
        }

        internal DateTime GetPublishDateTime()
        {
            return mPublishDateTime;
        }

        /// <summary>
        /// Gets the publish date time.
        /// </summary>
        /// <value>The publish date time.</value>
        public DateTime PublishDateTime
        {
            get
            {
                mLog.Method(MethodInfo.GetCurrentMethod());
                return GetPublishDateTime();
            }
        }

        internal void SetPublishDateTime(DateTime value)
        {
            mPublishDateTime = value;
        }

        /// <summary>
        /// Gets the valid from date time.
        /// </summary>
        /// <value>The valid from date time.</value>
        public DateTime? ValidFromDateTime
        {
            get
            {
                mLog.Method(MethodInfo.GetCurrentMethod());
                return mValidFromDateTime;
            }
        }

        internal void SetValidFromDateTime(DateTime value)
        {
            mValidFromDateTime = value;
        }

        /// <summary>
        /// Gets the valid to date time.
        /// </summary>
        /// <value>The valid to date time.</value>
        public DateTime? ValidToDateTime
        {
            get
            {
                mLog.Method(MethodInfo.GetCurrentMethod());
                return mValidToDateTime;
            }
        }

        internal void SetValidToDateTime(DateTime value)
        {
            mValidToDateTime = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [CLSCompliant(false)]
        protected internal LocalizedText[] LocalizedSummary
        {
            get { return this.mSummary; }
            set { mSummary = value; }
        }

        /// <summary>
        /// Gets the summary.
        /// </summary>
        /// <value>The summary.</value>
        public string Summary
        {
            get
            {
                mLog.Method(MethodInfo.GetCurrentMethod());
                if (mSummary == null || mSummary.Length <= 0)
                {
                    return "";
                }
                else {
                    return GetLocalizedText(mSummary);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Summary to be overridden.
        /// </summary>
        /// <value>String containing overridden summary</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string OverriddenSummary
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    return mOverriddenSummary;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);
                    mOverriddenSummary = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
        }

        
        /// <summary>
        /// Gets the releaseNotesLinkVisible.
        /// </summary>
        /// <value>The ReleaseNotes link visibile bool value.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ReleaseNotesLinkVisible
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    return mReleaseNotesLinkVisible;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);
                    mReleaseNotesLinkVisible = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Gets or Sets the Publish Icon.
        /// </summary>
        /// <value>String containing updated Icon</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Icon Icon
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    return mIcon;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);
                    mIcon = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Sets the cancel flag first, then calls the registered handler while still holding the
        /// lock, so a SetOnCancelAsync running at the same moment either sees the flag and refuses,
        /// or its handler is the one invoked here.
        /// </summary>
        public void CancelAsync()
        {
            try
            {
                mLog.Method(MethodInfo.GetCurrentMethod());
                lock (mCancelSyncRoot)
                {
                    mCancelCurrentAction = true;
                    if (OnCancelAsync != null)
                    {
                        OnCancelAsync.Invoke();
                    }
                }
            }
            catch (Exception e)
            {
                mLog.Error(e);
                if (e is BaseException)
                    throw;
                else
                    throw new GeneralException(e.Message, e);
            }

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool HasUserCanceled
        {
            get
            {
                mLog.Method(MethodInfo.GetCurrentMethod());
                lock (mCancelSyncRoot)
                {
                    return mCancelCurrentAction;
                }
            }
        }

        /// <summary>
        /// Handler with no arguments; a file manager's CancelAsync is passed in this shape.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected delegate void GenericEventHandler();

        /// <summary>
        /// Call this method before having download functionality from class level, and then set it to null once done.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool SetOnCancelAsync(GenericEventHandler handler)
        {
            lock (mCancelSyncRoot)
            {
                if (mCancelCurrentAction)
                {
                    return false;
                }
                OnCancelAsync = handler;
                return true;
            }
        }

      
        #endregion

        #region ITaskLite implementation
        public event EventHandler<DeliveryPackageDownloadProgressChangedEventArgs> DownloadProgressChanged;
        /// <summary>
        /// Copies the event into a local before the null check, so a subscriber leaving between the
        /// check and the call cannot cause a null invoke. The sender passed on is always this
        /// package, not the file manager.
        /// </summary>
        private void OnDownloadProgressChanged(object sender, DeliveryPackageDownloadProgressChangedEventArgs e)
        {
            mLog.Debug("Package Download Progress %: " + e.ProgressPercentage.ToString(NumberFormatInfo.InvariantInfo));
            EventHandler<DeliveryPackageDownloadProgressChangedEventArgs> handler = DownloadProgressChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<DeliveryPackageDownloadCompletedEventArgs> DownloadCompleted;
        private void OnDownloadCompleted(object sender, DeliveryPackageDownloadCompletedEventArgs e)
        {
            mLog.Debug("Download completed ");
            EventHandler<DeliveryPackageDownloadCompletedEventArgs> handler = DownloadCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }


        /// <summary>
        /// Does nothing if the files are already present. Otherwise it reuses a recorded job,
        /// except in HttpClient mode, and starts a new job if files are still missing afterwards.
        /// DownloadCompleted is raised on every path, carrying the exception on failure, and the
        /// exception is then rethrown.
        /// </summary>
        internal void Download(out bool userCanceled)
        {
            try
            {
                // A new file manager over the package's file group; IsDownloadNeeded tells whether
                // the files still have to be fetched.
                var fileManager = GetFileManager(null);
                if (!fileManager.IsDownloadNeeded)
                {
                    mLog.Debug("The files don't need downloading");
                    userCanceled = false;
                }
                else
                {
                    string jobId;
                    // In HttpClient mode a recorded job is ignored and a new direct download
                    // always starts.
                    if (DataAccessor.IsDownloadJobStarted(this, out jobId) && LoggingMode != ServerLoggingMode.HttpClient)
                    {
                        mLog.Debug("An existing job exists:" + jobId);
                        ProcessExistingJobInForeground(jobId, out userCanceled);

                        // Checked again because handling an existing job may end without the files
                        // in place.
                        if (fileManager.IsDownloadNeeded)
                        {
                            mLog.Warning("Downloading again via new job");
                            ProcessNewJobInForeground(fileManager, out userCanceled);
                        }
                    }
                    else
                    {
                        mLog.Debug("Downloading via new job");
                        ProcessNewJobInForeground(fileManager, out userCanceled);
                    }
                }

                OnDownloadCompleted(this, new DeliveryPackageDownloadCompletedEventArgs(null, userCanceled));
            }
            catch (Exception e)
            {
                OnDownloadCompleted(this, new DeliveryPackageDownloadCompletedEventArgs(e, false));
                throw;
            }
            finally
            {
                // Drops the cancel hook for the finished download, so a later CancelAsync does not
                // reach this file manager.
                SetOnCancelAsync(null);
            }
        }

        /// <summary>
        /// Convenience overload that builds a fresh file manager over the package's file group,
        /// used when an existing job turns out to be unusable.
        /// </summary>
        internal void ProcessNewJobInForeground(out bool userCanceled)
        {
            var fileManager = GetFileManager(null);
            ProcessNewJobInForeground(fileManager, out userCanceled);
        }

        /// <summary>
        /// Both forwarders copy percentage, remaining time and description into the package's own
        /// event args; they differ only in which path subscribes them.
        /// </summary>
        private void OnNewJobDownloadProgressChanged(object sender, DownloadContentProgressChangedEventArgs e)
        {
            OnDownloadProgressChanged(sender, new DeliveryPackageDownloadProgressChangedEventArgs(e.ProgressPercentage, e.EstimatedTimeRemaining, e.Description));
        } 

        private void OnOngoingJobDownloadProgressChanged(object sender, DownloadContentProgressChangedEventArgs e)
        {
            OnDownloadProgressChanged(sender, new DeliveryPackageDownloadProgressChangedEventArgs(e.ProgressPercentage, e.EstimatedTimeRemaining, e.Description));
        }

        /// <summary>
        /// Makes at most two attempts. A job-based download that throws is closed and retried once
        /// over HttpClient, while an HttpClient failure is logged as download activity and
        /// rethrown. When the cancel hook cannot be registered, nothing is downloaded and
        /// userCanceled is true.
        /// </summary>
        internal void ProcessNewJobInForeground(FileManager fileManager, out bool userCanceled)
        {
            // The manager is created fresh by the callers shown here, so this subscription goes
            // away with it.
            fileManager.DownloadProgressChanged += new EventHandler<DownloadContentProgressChangedEventArgs>(OnNewJobDownloadProgressChanged);

            if (!this.SetOnCancelAsync(new GenericEventHandler(fileManager.CancelAsync)))
            {
                mLog.Info("Canceling download");
                userCanceled = true;
            }
            else
            {
                var isHttpClient = false;
                if (LoggingMode == ServerLoggingMode.HttpClient)
                {
                    isHttpClient = true;
                }
                while (true)
                {
                    // Taken per attempt, so the logged activity covers only the attempt that
                    // succeeded or failed.
                    var startDateTime = System.DateTime.Now;
                    if (isHttpClient)
                    {
                        try
                        {
                            mLog.Info("Downloading " + GetUniqueId() + " using HttpClient");
                            fileManager.DownloadFileGroupsUsingHttpClient(out userCanceled);
                            if (userCanceled)
                            {
                                mLog.Debug("Content download was canceled while using HttpClient.");
                            }
                            else
                            {
                                mLog.Info("Finished downloading " + GetUniqueId() + " using HttpClient");
                                var appSettings = ConfigurationManager.GetSettings(this.mApplicationId);
                                // Success is logged with error code 0, the full content size as
                                // bytes transferred and the foreground flag set to true.
                                DataAccessor.LogDownloadActivity(this, startDateTime, System.DateTime.Now, 0, null, null, null, ContentSizeInBytes, null, null, true, appSettings.IsMetricsSender);
                            }
                        }
                        catch (Exception x)
                        {
                            mLog.Error("Error downloading " + GetUniqueId() + " using HttpClient", x);
                            CaptureDownloadErrorActivity(startDateTime, x, true);
                            throw;
                        }
                        break;
                    }
                    else
                    {
                        string jobId = null;
                        try
                        {
                            // The job is recorded before the transfer so that other callers, such
                            // as DownloadPhase and GetDownloadProgress, see it as in progress.
                            jobId = fileManager.GenerateNewJobId();
                            DataAccessor.StartDownloadJob(this, jobId);
                            fileManager.DownloadContentInForeground(this.ApplicationPersistenceStore, jobId, DetermineDemoteOnCancel(), out userCanceled);
                            if (userCanceled)
                            {
                                mLog.Debug("Content download was canceled.");
                            }
                            else
                            {
                                DataAccessor.FinishDownloadJob(jobId, System.DateTime.Now);
                                // Cleared once the job is finished, so that if the logging below
                                // throws, the catch does not finish the same job a second time.
                                jobId = null;
                                var appSettings = ConfigurationManager.GetSettings(this.mApplicationId);
                                DataAccessor.LogDownloadActivity(this, startDateTime, System.DateTime.Now, 0, null, null, null, ContentSizeInBytes, null, null, true, appSettings.IsMetricsSender);
                            }

                        }
                        catch (Exception x)
                        {
                            mLog.Warning("Error foreground downloading new job for " + GetUniqueId(), x);
                            if (jobId != null)
                            {
                                DataAccessor.FinishDownloadJob(jobId, System.DateTime.Now);
                            }

                            // Switching the mode and looping again runs the HttpClient branch,
                            // whose own failures are rethrown, so the loop cannot repeat without
                            // end.
                            isHttpClient = true;
                            mLog.Info("Retrying download using HttpClient");
                            continue;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// FinalizeBackgroundJob gives three outcomes. Null means the job's state is unknown and a
        /// new job starts. True means the job has ended, possibly with an error in
        /// downloadException. False means it is still running and is continued in the foreground.
        /// </summary>
        private void ProcessExistingJobInForeground(string jobId, out bool userCanceled)
        {
            var fileManager = GetFileManager(jobId);
            Exception downloadException;
            var jobIsFinished = fileManager.FinalizeBackgroundJob(out downloadException);

            if (!jobIsFinished.HasValue)
            {
                mLog.Debug("The filemanager doesn't know the status of the job, so we're just kicking off a new one");
                ProcessNewJobInForeground(out userCanceled);
            }
            else if (jobIsFinished.Value)
            {
                mLog.Debug("The job is finished");
                ProcessFinishedJobInForeground(jobId, downloadException, out userCanceled);
            }
            else
            {
                mLog.Debug("The job is not finished");
                ProcessOngoingJobInForeground(jobId, out userCanceled);
            }
        }

        /// <summary>
        /// Attaches to the running job by id and waits for it in the foreground. The job is closed
        /// and the activity logged only when FinishDownloadJob reports true. On an exception the
        /// job is closed, the error logged with its recorded start time, and the exception
        /// rethrown.
        /// </summary>
        private void ProcessOngoingJobInForeground(string jobId, out bool userCanceled)
        {
            try
            {
                var fileManager = GetFileManager(jobId);

                fileManager.DownloadProgressChanged += new EventHandler<DownloadContentProgressChangedEventArgs>(OnOngoingJobDownloadProgressChanged);

                if (!this.SetOnCancelAsync(new GenericEventHandler(fileManager.CancelAsync)))
                {
                    mLog.Info("Canceling download");
                    userCanceled = true;
                    return;
                }
                fileManager.DownloadExistingJobInForeground(this.ApplicationPersistenceStore, DetermineDemoteOnCancel(), out userCanceled);
                if (userCanceled)
                {
                    mLog.Debug("Canceled downloading of job in foreground:" + jobId);
                }
                else
                {
                    mLog.Debug("Successfully downloaded job in foreground:" + jobId);
                    if (DataAccessor.FinishDownloadJob(jobId, System.DateTime.Now))
                    {
                        var appSettings = ConfigurationManager.GetSettings(this.mApplicationId);
                        DownloadJob job = DataAccessor.GetDownloadJobById(jobId, mApplicationId);
                        // Uses the start and finish times stored on the job record instead of
                        // local times, so the logged duration covers the whole job, including any
                        // background part.
                        DataAccessor.LogDownloadActivity(this, job.StartDateTime, job.FinishDateTime, 0, null, null, null, ContentSizeInBytes, null, null, true, appSettings.IsMetricsSender);
                    }
                }
            }
            catch (Exception x)
            {
                DataAccessor.FinishDownloadJob(jobId, System.DateTime.Now);
                var job = DataAccessor.GetDownloadJobById(jobId, mApplicationId);
                mLog.Error("Error foreground downloading existing job for " + GetUniqueId(), x);
                CaptureDownloadErrorActivity(job.StartDateTime, x, true);
                throw;
            }
        }

        /// <summary>
        /// Closes the record of a job that ended in the background. If it failed, or its files are
        /// gone, a new job starts; otherwise success is logged. Activity is logged only when
        /// FinishDownloadJob returns true, and the foreground flag is false because the work
        /// happened in the background.
        /// </summary>
        private void ProcessFinishedJobInForeground(string jobId, Exception downloadException, out bool userCanceled)
        {
            userCanceled = false;

            var finishDateTime = System.DateTime.Now;
            // The record is read before FinishDownloadJob so that its start time is available for
            // the activity log.
            var job = DataAccessor.GetDownloadJobById(jobId, mApplicationId);
            bool finishedSuccessfully = DataAccessor.FinishDownloadJob(jobId, finishDateTime);

            if (downloadException != null)
            {
                mLog.Debug("Finishing errored job: " + jobId);
                if (finishedSuccessfully)
                {
                    CaptureDownloadErrorActivity(job.StartDateTime, downloadException, false);
                }
                ProcessNewJobInForeground(out userCanceled);
            }
            else
            {
                mLog.Debug("Finished job according to file manager: " + jobId);
                var fileManager = GetFileManager(null);
                if (fileManager.IsDownloadNeeded)
                {
                    mLog.Warning("We were told the job was finished, but the files still need downloading");
                    if (finishedSuccessfully)
                    {
                        // Throwing and catching the exception here gives it a stack trace, which
                        // CaptureDownloadErrorActivity passes to the activity log; an exception
                        // that was only constructed has no stack trace.
                        try
                        {
                            // this is a weird exception to throw, but I don't want to create too many exception classes
                            throw new UnknownDownloadException("The downloaded files no longer exist");
                        }
                        catch (Exception x)
                        {
                            CaptureDownloadErrorActivity(job.StartDateTime, x, false);
                        }
                    }
                    ProcessNewJobInForeground(out userCanceled);
                }
                else
                {
                    mLog.Debug("Verified presence of files");
                    if (finishedSuccessfully)
                    {
                        var appSettings = ConfigurationManager.GetSettings(this.mApplicationId);
                        DataAccessor.LogDownloadActivity(this, job.StartDateTime, finishDateTime, 0, null, null, null, ContentSizeInBytes, null, null, false, appSettings.IsMetricsSender);
                    }
                }
            }
        }

        /// <summary>
        /// A DownloadException supplies bytes transferred, the local and remote names and an error
        /// code. Any other exception is logged with zero bytes and null names and code. The finish
        /// time is always taken as now.
        /// </summary>
        private void CaptureDownloadErrorActivity(DateTime startDateTime, Exception ex, bool userSolicited)
        {
            long bytesTransferred = 0;
            string localName = null;
            string remoteName = null;
            int? errorCode = null;
            DownloadException dex = ex as DownloadException;
            if (dex != null)
            {
                bytesTransferred = dex.BytesTransferred;
                localName = dex.LocalName;
                remoteName = dex.RemoteName;
                errorCode = dex.ErrorCode;
            }
            var appSettings = ConfigurationManager.GetSettings(this.mApplicationId);
            DataAccessor.LogDownloadActivity(this, startDateTime, System.DateTime.Now, errorCode, ex, ex.Message, ex.StackTrace, bytesTransferred, remoteName, localName, userSolicited, appSettings.IsMetricsSender);
        }

        /// <summary>
        /// True only for the AutoDownload and AutoInstall settings; the value goes to the file
        /// manager on every job-based download.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool DetermineDemoteOnCancel()
        {
            ApplicationSettings appSettings = ConfigurationManager.GetSettings(mApplicationId);

            AutomaticUpdateSetting autoUpdateSetting = appSettings.AutoUpdateSetting;
            if (autoUpdateSetting == AutomaticUpdateSetting.AutoDownload
                || autoUpdateSetting == AutomaticUpdateSetting.AutoInstall)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// With no job id it builds a manager for one file group, the "F" subfolder paired with
        /// FileContent, ready to start a new download. With a job id it attaches to that existing
        /// job instead.
        /// </summary>
        private FileManager GetFileManager(string jobId)
        {
            FileManager fileManager;
            if (jobId == null)
            {
                var fileGroups = new List<FileGroup>();

                string filesSubDirectory = GetFilesSubDirectory();
                fileGroups.Add(new FileGroup(filesSubDirectory, FileContent));

                fileManager = new FileManager(this.ApplicationId, fileGroups);
            }
            else
            {
                fileManager = new FileManager(this.ApplicationId, jobId);
            }

            return fileManager;
        }

        /// <summary>
        /// Checks files on disk first, so present files count as completed even if a job record is
        /// still open. Next comes a recorded job, and otherwise the package is ready to download.
        /// </summary>
        public DeliveryPackageDownloadPhase DownloadPhase
        {
            get
            {
                mLog.Method(MethodInfo.GetCurrentMethod());
                string jobId;
                var fileManager = GetFileManager(null);
                if (!fileManager.IsDownloadNeeded)
                {
                    return DeliveryPackageDownloadPhase.DownloadCompleted;
                }

                var isDownloading = DataAccessor.IsDownloadJobStarted(this, out jobId);
                if (isDownloading)
                {
                    return DeliveryPackageDownloadPhase.Downloading;
                }

                return DeliveryPackageDownloadPhase.ReadyToDownload;
            }
        }


        public abstract NameValueCollection ExtensionProperties { get; }

        public abstract ReadOnlyCollection<string> DependentDeliveryPackageVersionIndependentIds { get; }

        /// <summary>
        /// Sums FileSize over FileContent's references; sizes 100, 250 and 50 give 400. It returns
        /// 0 when FileContent is null, and also when there are no references.
        /// </summary>
        public long ContentSizeInBytes
        {
            get
            {
                mLog.Method(MethodInfo.GetCurrentMethod());
                //Should never be null when initialized through deliveryTarget
                if (this.FileContent == null)
                {
                    return 0;
                }
                //Get the sum of all the files to be downloaded
                long totalFileSize = 0;
                foreach (FileReferenceData fileReference in this.FileContent.FileReferences)
                {
                    totalFileSize += fileReference.FileSize;
                }
                return totalFileSize;
            }
        }


        public string DisplayableContentSize
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    return WindowsUtilities.GetDisplayableSize(this.ContentSizeInBytes);
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
        }

        public abstract long DownloadedContentSizeInBytes { get; }

        public string DisplayableDownloadedContentSize
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    return WindowsUtilities.GetDisplayableSize(this.DownloadedContentSizeInBytes);
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Both progress properties call GetDownloadProgress and keep one of its two outputs, so
        /// reading both queries progress twice.
        /// </summary>
        public int PercentDownloadedContent
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    int percentDownloadedContent;
                    TimeSpan? estimatedTimeRemaining;
                    this.GetDownloadProgress(out percentDownloadedContent, out estimatedTimeRemaining);
                    return percentDownloadedContent;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
        }

        public TimeSpan EstimatedDownloadTime
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    int percentDownloadedContent;
                    TimeSpan? estimatedTimeRemaining;
                    this.GetDownloadProgress(out percentDownloadedContent, out estimatedTimeRemaining);
                    // An unknown remaining time is reported as TimeSpan.Zero.
                    return estimatedTimeRemaining == null ? TimeSpan.Zero : estimatedTimeRemaining.Value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    else
                        throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// When a job is recorded, progress comes from that job through the persistence store.
        /// Otherwise a fresh manager over the file group gives an estimate of the download that has
        /// not started.
        /// </summary>
        internal void GetDownloadProgress(out int percentDownloadedContent, out TimeSpan? estimatedTimeRemaining)
        {
            mLog.Method(MethodInfo.GetCurrentMethod());
            string jobId;
            var jobInProgress = this.DataAccessor.IsDownloadJobStarted(this, out jobId);
            if (jobInProgress)
            {
                var fileManager = new FileManager(mApplicationId, jobId);
                fileManager.GetJobProgress(ApplicationPersistenceStore, out percentDownloadedContent, out estimatedTimeRemaining);
            }
            else
            {
                var fileManager = GetFileManager(null);
                fileManager.GetDownloadEstimate(out percentDownloadedContent, out estimatedTimeRemaining);
            }
        }

        #endregion
        #region Internal Content Properties

        /// <summary>
        /// Virtual so subclasses can supply the file list; the size, file manager and download
        /// paths all read it through this property.
        /// </summary>
        internal virtual FileContentData FileContent
        {
            get { return mFileContent; }
            set { mFileContent = value; }
        }


        /// <summary>
        /// Returns the best LocalizedText for our culture
        /// </summary>
        private string GetLocalizedText(LocalizedText[] localizedText)
        {
            // A new culture is built from the name, so the comparison below works on the culture
            // name rather than on the CurrentLocale instance.
            var culture = new CultureInfo(this.CurrentLocale.Name);

            var localText = FindPerfectMatch(localizedText, culture);
            if (localText == null)
            {
                localText = FindPartialMatch(localizedText, culture);
                if (localText == null)
                {
                    localText = FindPerfectMatch(localizedText, new CultureInfo(this.DefaultLocale));
                    if (localText == null)
                    {
                        localText = FindPartialMatch(localizedText, new CultureInfo(this.DefaultLocale));
                        if (localText == null)
                        {
                            throw new ApplicationException("Could not find a locale match.");
                        }
                    }
                }
            }

            return localText;
        }

        /// <summary>
        /// Returns the text of the first entry whose locale creates a culture equal to the one
        /// asked for, or null; an empty array gives null. A locale string that is not a known
        /// culture makes the CultureInfo constructor throw.
        /// </summary>
        private static string FindPerfectMatch(LocalizedText[] localizedText, CultureInfo culture)
        {
            //perfect match
            for (int i = 0; i < localizedText.Length; i++)
            {
                var testCulture = new CultureInfo(localizedText[i].Locale);
                if (testCulture.Equals(culture))
                {
                    return localizedText[i].Text;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on the three-letter ISO language name alone, so fr-CA and fr-FR both match
        /// "fra". The first such entry in array order wins, so when several regions share a
        /// language the order of the array decides which one is returned.
        /// </summary>
        private static string FindPartialMatch(LocalizedText[] localizedText, CultureInfo culture)
        {
            //language only match
            for (int i = 0; i < localizedText.Length; i++)
            {
                var testCulture = new CultureInfo(localizedText[i].Locale);
                if (culture.ThreeLetterISOLanguageName.Equals(testCulture.ThreeLetterISOLanguageName))
                {
                    return localizedText[i].Text;
                }
            }
            return null;
        }

        /// <summary>
        /// Takes the LocalizedReleaseNotes data and finds the appropriate value for the given locale.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [CLSCompliant(false)]
        protected internal LocalizedReleaseNotes GetLocalizedReleaseNotes(LocalizedReleaseNotes[] localizedReleaseNotes)
        {
            var culture = new CultureInfo(this.CurrentLocale.Name);

            LocalizedReleaseNotes localRelNotes = FindPerfectMatch(localizedReleaseNotes, culture);
            if (localRelNotes == null)
            {
                localRelNotes = FindPartialMatch(localizedReleaseNotes, culture);
                if (localRelNotes == null)
                {
                    localRelNotes = FindPerfectMatch(localizedReleaseNotes, new CultureInfo(this.DefaultLocale));
                    if (localRelNotes == null)
                    {
                        localRelNotes = FindPartialMatch(localizedReleaseNotes, new CultureInfo(this.DefaultLocale));
                        if (localRelNotes == null)
                        {
                            throw new ApplicationException("Could not find a locale match for Release Notes.");
                        }
                    }
                }
            }

            return localRelNotes;
        }

        /// <summary>
        /// Array order decides the result here too, with the first equal culture winning; the
        /// partial version below matches on language only.
        /// </summary>
        private static LocalizedReleaseNotes FindPerfectMatch(LocalizedReleaseNotes[] localizedReleaseNotes, CultureInfo culture)
        {
            //perfect match
            for (int i = 0; i < localizedReleaseNotes.Length; i++)
            {
                var testCulture = new CultureInfo(localizedReleaseNotes[i].Locale);
                if (testCulture.Equals(culture))
                {
                    return localizedReleaseNotes[i];
                }
            }
            return null;
        }

        private static LocalizedReleaseNotes FindPartialMatch(LocalizedReleaseNotes[] localizedReleaseNotes, CultureInfo culture)
        {
            //language only match
            for (int i = 0; i < localizedReleaseNotes.Length; i++)
            {
                var testCulture = new CultureInfo(localizedReleaseNotes[i].Locale);
                if (culture.ThreeLetterISOLanguageName.Equals(testCulture.ThreeLetterISOLanguageName))
                {
                    return localizedReleaseNotes[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Takes the LocalizedRendition data and finds the appropriate value for the locale.
        /// Does not use labels.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [CLSCompliant(false)]
        protected internal LocalizedEndUserLicenseAgreement GetLocalizedEula(LocalizedEndUserLicenseAgreement[] localizedEula)
        {
            var culture = new CultureInfo(this.CurrentLocale.Name);

            LocalizedEndUserLicenseAgreement localEula = FindPerfectMatch(localizedEula, culture);
            if (localEula == null)
            {
                localEula = FindPartialMatch(localizedEula, culture);
                if (localEula == null)
                {
                    localEula = FindPerfectMatch(localizedEula, new CultureInfo(this.DefaultLocale));
                    if (localEula == null)
                    {
                        localEula = FindPartialMatch(localizedEula, new CultureInfo(this.DefaultLocale));
                        if (localEula == null)
                        {
                            throw new ApplicationException("Could not find a locale match for EndUserLicenseAgreement.");
                        }
                    }
                }
            }

            return localEula;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected Uri GetEndUserLicenseAgreement(LocalizedEndUserLicenseAgreement[] localizedEulas)
        {
            LocalizedEndUserLicenseAgreement localEula = GetLocalizedEula(localizedEulas);

            var basePath = GetLocalizedSubdirectory("E", localEula.Locale);

            var mainFileName = Combine(basePath, localEula.MainFile);

            if (File.Exists(mainFileName))
            {
                return new Uri(mainFileName);
            }
            else
            {
                return null;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected static string Combine(string root, string subroot)
        {
            root = root.Trim();
            subroot = subroot.Trim();

            string SlashChar = "\\";
            if (root.Contains(@"/"))
            {
                // precedent says URL use forward slashes
                SlashChar = "/";
            }

            if (root.EndsWith(SlashChar) || subroot.StartsWith(SlashChar))
            {
                return root + subroot; // assumes user entry has slash (beginning or end)
            }
            else
            {
                return root + SlashChar + subroot;
            }
        }

        /// <summary>
        /// The license versions of the perfect and language-only searches, with the same
        /// first-in-array-order rule as the text and release-notes versions.
        /// </summary>
        private static LocalizedEndUserLicenseAgreement FindPerfectMatch(LocalizedEndUserLicenseAgreement[] localizedEula, CultureInfo culture)
        {
            //perfect match
            for (int i = 0; i < localizedEula.Length; i++)
            {
                var testCulture = new CultureInfo(localizedEula[i].Locale);
                if (testCulture.Equals(culture))
                {
                    return localizedEula[i];
                }
            }
            return null;
        }
        private static LocalizedEndUserLicenseAgreement FindPartialMatch(LocalizedEndUserLicenseAgreement[] localizedEula, CultureInfo culture)
        {
            //language only match
            for (int i = 0; i < localizedEula.Length; i++)
            {
                var testCulture = new CultureInfo(localizedEula[i].Locale);
                if (culture.ThreeLetterISOLanguageName.Equals(testCulture.ThreeLetterISOLanguageName))
                {
                    return localizedEula[i];
                }
            }
            return null;
        }
         #endregion 
    }
}
