/*
 * Exposes and changes one registered component's automatic-update setting within a client
 * application, building on the application-wide base class. The constructor validates both IDs,
 * opens the application's persistent store and refuses components the store does not list as
 * registered. Reading the setting returns only the component's own stored value. Writing it first
 * compares the effective old and new values, and when unattended downloading or installing would
 * stop, it cancels that component's in-progress download jobs through the base class before
 * saving.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Intuit.Jalrato.Esd.Client.BusinessLogic;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core.Specific.Logging;
using Intuit.Jalrato.Esd.WinClient.Api.Exceptions;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api.Configuration
{
    /// <summary>
    /// Instances come only from the internal constructor, so each instance refers to a component
    /// that was confirmed registered when it was built.
    /// </summary>
    public class ComponentSettings : Settings
    {
        #region Member Variables

        private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// A second accessor over the same persistent store as the base class, used for
        /// component-level reads and writes keyed by ApplicationId and mComponentId.
        /// </summary>
        private DeliveryTargetDataAccessor mDataAccessor;
        private string mComponentId;

        #endregion // Member Variables

        #region Properties

#pragma warning disable 1591

        public AutomaticUpdateSetting? AutoUpdateSetting
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());
                    // Returns the component-level value only; null means no component override is
                    // stored, even when the application has its own value.
                    return mDataAccessor.GetAutomaticUpdateSetting(ApplicationId, mComponentId);
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    
                    // Exceptions already derived from BaseException are rethrown unchanged; any
                    // other is wrapped in GeneralException with the original as inner exception.
                    if (!(e is BaseException))
                        throw new GeneralException(e.Message, e);
                    else
                        throw;
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), value);

                    /* Validate parameter(s) */
                    if (value != null)
                        ParamValidator.CheckIsValidEnum(value.Value, "value");

                    /* If the change will invalidate any delivery-targetinitiated jobs currently
                     * in progress, then cancel those jobs */
                    AutomaticUpdateSetting? previousValue = mDataAccessor.GetAutomaticUpdateSetting(ApplicationId, mComponentId);
                    // With no component override, the effective previous value is the
                    // application-level one, read through the single-argument overload.
                    if (previousValue == null)
                        previousValue = mDataAccessor.GetAutomaticUpdateSetting(ApplicationId);

                    // Cancellation is only considered when the old effective value allowed
                    // unattended downloading, that is AutoDownload or AutoInstall.
                    if (previousValue != null &&
                        (previousValue.Value == AutomaticUpdateSetting.AutoDownload ||
                         previousValue.Value == AutomaticUpdateSetting.AutoInstall))
                    {
                        AutomaticUpdateSetting? newValue = value;

                        // Assigning null clears the override, so the value that will take effect
                        // is the application-level one. Example: old AutoInstall, value null and
                        // application AutoCheck give newValue AutoCheck, and the jobs are
                        // canceled.
                        if (value == null)
                            newValue = mDataAccessor.GetAutomaticUpdateSetting(ApplicationId);

                        // A null newValue matches none of these, so nothing is canceled; a change
                        // from AutoDownload to AutoInstall or back also keeps jobs running.
                        if (newValue == AutomaticUpdateSetting.AutoCheck ||
                            newValue == AutomaticUpdateSetting.AskUserToCheck ||
                            newValue == AutomaticUpdateSetting.Disabled)
                        {
                            // Runs before the new value is stored, so if cancellation throws, the
                            // stored setting stays unchanged.
                            CancelJobs();
                        }
                    }

                    /* Set the value */
                    mDataAccessor.SetAutomaticUpdateSetting(ApplicationId, mComponentId, value);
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

        #region Constructors

        /// <summary>
        /// The base constructor runs first and validates applicationId before componentId is
        /// checked here.
        /// </summary>
        internal ComponentSettings(string applicationId, string componentId)
            : base(applicationId)
        {
            /* Validate parameters */
            ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            /* Determine persistent store directory */
            string persistentStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(applicationId);

            /* Create data accessor */
            mDataAccessor = new DeliveryTargetDataAccessor(persistentStoreDirectory);

            /* Check that component is registered */
            if (!mDataAccessor.IsDeliveryTargetRegistered(applicationId, componentId))
                throw new ComponentNotRegisteredException(applicationId, componentId);

            /* Store member variables */
            mComponentId = componentId;
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        ///   Determines all configured activities within the scope of the client application and
        ///   its managed component instances, and then cancels any of those Task Instances that
        ///   are currently in progress.
        /// </summary>
        internal void CancelJobs()
        {
            /* Locate matching delivery targets */
            List<DeliveryTarget> deliveryTargets = new List<DeliveryTarget>();

            ApplicationDescriptor applicationDescriptor = ApplicationDescriptor.FromDatabase(ApplicationId);

            foreach (ComponentDescriptor componentDescriptor in applicationDescriptor.Components)
            {
                // Every component whose ID matches is collected; if none match, an empty array is
                // passed to the base helper.
                if (componentDescriptor.GetComponentId() == mComponentId)
                {                    
                    deliveryTargets.Add(componentDescriptor);
                }
            }

            /* Cancel jobs for delivery targets */
            CancelJobs(deliveryTargets.ToArray(), ApplicationId);
        }

        #endregion // Methods
    }
}
