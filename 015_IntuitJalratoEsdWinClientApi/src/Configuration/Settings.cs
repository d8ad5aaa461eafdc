/*
 * Base for application and component settings. It holds the application ID and a data accessor
 * over that application's persistent store, both set once in the constructor. The
 * last-server-check properties read the stored timestamp through the accessor on each access
 * rather than caching it. The static CancelJobs helper, shared with derived classes, stops
 * in-progress download jobs for a set of delivery targets and records each job it finishes as
 * canceled in the download activity log.
 */
using System;
using System.Reflection;

using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core.Specific.Logging;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api.Configuration
{
    /// <summary>
    /// The constructor is internal, so only types in this assembly can derive from it and create
    /// instances.
    /// </summary>
    public abstract class Settings
    {
        /************************************************************************************/
        #region Constants

        private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);
        
        #endregion // Constants


        /************************************************************************************/
        #region Member Variables

        private string mApplicationId;

        /// <summary>
        /// Created in the constructor from the directory of an existing persistent store; both
        /// server-check properties read through it.
        /// </summary>
        private DeliveryTargetDataAccessor mDataAccessor;

        #endregion // Member Variables


        /************************************************************************************/
        #region Properties

        public string ApplicationId
        {
            get { return mApplicationId; }
        }

#pragma warning disable 1591

        public DateTime? LastServerCheck
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());
                    return mDataAccessor.GetLastServerCheck(mApplicationId);
                }
                catch (Exception e)
                {
                    mLog.Error(e);

                    if (!(e is BaseException))
                        throw new GeneralException(e.Message, e);
                    else
                        throw;
                }
            }
        }

        /// <summary>
        ///   Gets the elapsed time since the delivery-tartget last connected to the update
        ///   server to check for software content updates. If the delivery-target has never
        ///   checked for updates, <see langword="null" /> is returned.
        /// </summary>
        public TimeSpan? TimeSinceLastServerCheck
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());
                    DateTime? lastServerCheck = mDataAccessor.GetLastServerCheck(mApplicationId);
                    // Measured against local DateTime.Now. Example: a last check at 09:00 read at
                    // 10:30 gives 01:30:00, and a stored time later than now yields a negative
                    // span.
                    return (lastServerCheck != null ?  DateTime.Now - lastServerCheck.Value : (TimeSpan?)null);
                }
                catch (Exception e)
                {
                    mLog.Error(e);

                    if (!(e is BaseException))
                        throw new GeneralException(e.Message, e);
                    else
                        throw;
                }
            }
        }

#pragma warning restore 1591

        #endregion // Properties


        /************************************************************************************/
        #region Constructors

        internal Settings(string applicationId)
        {
            /* Validate parameters */
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            /* Store member variables */
            mApplicationId = applicationId;

            /* Determine persistent store directory */
            string persistentStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(applicationId);

            /* Create data accessor */
            mDataAccessor = new DeliveryTargetDataAccessor(persistentStoreDirectory);
        }

        #endregion // Constructors

        #region Methods

        #region Protected Members

        /// <summary>
        /// Exceptions here are neither caught nor wrapped, so they reach the caller; the
        /// ComponentSettings setter wraps non-API ones.
        /// </summary>
        internal static void CancelJobs(DeliveryTarget[] targets, string applicationId)
        {
            /* Determine persistent store directory */
            string persistentStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(applicationId);

            /* Create data accessor */
            DeliveryPackageDataAccessor dataAccessor = new DeliveryPackageDataAccessor(persistentStoreDirectory);

            string[] downloadJobs = dataAccessor.GetDownloadJobsInProgress(targets);

            foreach (string downloadJobId in downloadJobs)
            {
                // A FileManager is created per job ID, and its background download is canceled
                // before the job record is finished.
                FileManager fileDownloader = new FileManager(applicationId, downloadJobId);

                mLog.Debug("Canceling job " + downloadJobId);
                fileDownloader.CancelBackgroundDownloadJob();            

                /* If no other delivery targets are using this job, then officially finish the job */
                if (dataAccessor.FinishDownloadJob(downloadJobId, DateTime.Now))
                {
                    // Settings are built only for jobs that were actually finished, to supply
                    // IsMetricsSender as the last logging argument.
                    ApplicationSettings appSettings = new ApplicationSettings(applicationId);
                    // The job is read back after FinishDownloadJob, so the logged start and finish
                    // times come from the stored record.
                    DownloadJob job = dataAccessor.GetDownloadJobById(downloadJobId, applicationId);
                    dataAccessor.LogDownloadActivity(job.DeliveryPackage, job.StartDateTime, job.FinishDateTime, 0, null, "Canceled", null, 0, null, null, true, appSettings.IsMetricsSender);
                }
            }
        }
        #endregion

        #endregion // Methods
    }
}
