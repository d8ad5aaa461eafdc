/*
 * Holds the outcome and metrics context of an update activity, as an abstract base for concrete
 * activity types. Timing, result code and error data have public read-only getters but are written
 * only through internal Set methods, so code outside this assembly can read an activity's outcome
 * but not change it. Success and cancellation are not stored; they are worked out from the
 * nullable result code on each read. A set of internal read-write properties carries client,
 * operating system, shared-downloads and delivery-target details used for metrics logging.
 */
using System;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using System.ComponentModel;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
    /// <summary>
    /// Activity Base
    /// </summary>
    public abstract class ActivityBase
    {

        #region Private Fields

        /// <summary>
        /// Both times stay at the DateTime default until the matching Set method is called, and
        /// nothing here checks that the end comes after the start.
        /// </summary>
        private DateTime mStartDateTime;
        private DateTime mEndDateTime;

        /// <summary>
        /// Null means no result has been recorded yet, and IsSuccessful and IsCancel both return
        /// false in that case.
        /// </summary>
        private int? mResultCode;

        private string mErrorMessage;
        private string mErrorDetails;
        private Exception mError;

        private long mId;

        //Used for metrics logging
        private string mClientAssemblyVersion;
        private string mClientFileVersion;
        private AutomaticUpdateSetting? mAutomaticUpdateSetting;
        private InstallSchedule mAutoInstallSchedule;
        private bool mSharedDowloadClient;
        private bool mSharedDownloadsServer;
        private bool mSharedDownloadsFeatureEnabled;
        private bool? mIsMetricsSender;
        private string mOSVersion;
        private string mOSServicePack;
        private string mApplicationId;
        private string mDeliveryTargetName;
        private string mDeliveryTargetDomain;
        private string mDeliveryTargetVersion;
        #endregion

        #region ctor

        /// <summary>
        /// The constructor is protected so only subclasses can create an instance, and the
        /// attribute hides it from editor completion lists.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected ActivityBase() { }

        #endregion

        #region Public Properties

        public DateTime StartDateTime
        {
            get { return mStartDateTime; }
        }
        internal void SetStartDateTime(DateTime startDateTime)
        {
            mStartDateTime = startDateTime;
        }
        public DateTime EndDateTime
        {
            get { return mEndDateTime; }
        }
        internal void SetEndDateTime(DateTime value)
        {
            mEndDateTime = value;
        }

        public int? ResultCode
        {
            get { return mResultCode; }
        }
        internal void SetResultCode(int? value)
        {
            mResultCode = value;
        }
        /// <summary>
        /// Stores the enum's underlying integer, so the ActivityStatus member with value 0 reads as
        /// success and the one with value 2 reads as cancel.
        /// </summary>
        internal void SetResultCode(ActivityStatus value)
        {
            SetResultCode((int)value);
        }

        /// <summary>
        /// Only a recorded code of exactly 0 counts as success: null gives false, 0 gives true and
        /// 2 gives false.
        /// </summary>
        public bool IsSuccessful
        {
            get
            {
                if (ResultCode.HasValue)
                {
                    return ResultCode.Value == 0;
                }
                return false;
            }
        }

        /// <summary>
        /// Plain negation, so it is true before any result is set and for a cancelled activity
        /// (code 2), not only for errors.
        /// </summary>
        public bool IsFailure
        {
            get { return !IsSuccessful; }
        }

        /// <summary>
        /// Checked separately from IsSuccessful, so a cancelled activity also reports IsFailure as
        /// true.
        /// </summary>
        public bool IsCancel
        {
            get
            {
                if (ResultCode.HasValue)
                {
                    return ResultCode.Value == 2;
                }
                return false;
            }
        }

        /// <summary>
        /// An error message if the activity failed.
        /// </summary>
        public string ErrorMessage
        {
            get { return mErrorMessage; }
        }
        internal void SetErrorMessage(string value)
        {
            mErrorMessage = value;
        }

        /// <summary>
        /// Additional error related information if the activity failed.
        /// </summary>
        public string ErrorDetails
        {
            get { return mErrorDetails; }
        }
        internal void SetErrorDetails(string value)
        {
            mErrorDetails = value;
        }

        /// <summary>
        /// The .NET exception that caused the activity to fail.
        /// </summary>
        public Exception Error
        {
            get { return mError; }
        }

        /// <summary>
        /// Sets only the exception, so ErrorMessage and ErrorDetails have to be set with their own
        /// calls.
        /// </summary>
        internal void SetError(Exception ex)
        {
            mError = ex;
        }

        /// <summary>
        /// Starts at 0 until assigned, and unlike the outcome members it has a setter that code in
        /// this assembly can call.
        /// </summary>
        internal long Id
        {
            get { return mId; }
            set { mId = value; }
        }

        //Used for metrics logging
        internal string ClientAssemblyVersion
        {
            get { return mClientAssemblyVersion; }
            set { mClientAssemblyVersion = value; }
        }
        internal string ClientFileVersion
        {
            get { return mClientFileVersion; }
            set { mClientFileVersion = value; }
        }
        /// <summary>
        /// Nullable so that metrics can tell a setting that was never recorded from one that was,
        /// and IsMetricsSender uses the same pattern for its flag.
        /// </summary>
        internal AutomaticUpdateSetting? AutomaticUpdateSetting
        {
            get { return mAutomaticUpdateSetting; }
            set { mAutomaticUpdateSetting = value; }
        }
        internal InstallSchedule AutoInstallSchedule
        {
            get { return mAutoInstallSchedule; }
            set { mAutoInstallSchedule = value; }
        }
        /// <summary>
        /// Reads and writes the field mSharedDowloadClient.
        /// </summary>
        internal bool SharedDownloadsClient
        {
            get { return mSharedDowloadClient; }
            set { mSharedDowloadClient = value; }
        }
        internal bool SharedDownloadsServer
        {
            get { return mSharedDownloadsServer; }
            set { mSharedDownloadsServer = value; }
        }
        internal bool SharedDownloadsFeatureEnabled
        {
            get { return mSharedDownloadsFeatureEnabled; }
            set { mSharedDownloadsFeatureEnabled = value; }
        }
        internal bool? IsMetricsSender
        {
            get { return mIsMetricsSender; }
            set { mIsMetricsSender = value; }
        }

        internal string OSVersion
        {
            get { return mOSVersion; }
            set { mOSVersion = value; }
        }

        internal string OSServicePack
        {
            get { return mOSServicePack; }
            set { mOSServicePack = value; }
        }

        internal string ApplicationId
        {
            get { return mApplicationId; }
            set { mApplicationId = value; }
        }

        /// <summary>
        /// Auto-implemented, with no named backing field like the properties around it.
        /// </summary>
        internal string DeliveryTargetParentName
        {
            get;
            set;
        }

        internal string DeliveryTargetName
        {
            get { return mDeliveryTargetName; }
            set { mDeliveryTargetName = value; }
        }

        internal string DeliveryTargetDomain
        {
            get { return mDeliveryTargetDomain; }
            set { mDeliveryTargetDomain = value; }
        }

        internal string DeliveryTargetVersion
        {
            get { return mDeliveryTargetVersion; }
            set { mDeliveryTargetVersion = value; }
        }
        #endregion
    }
}
