using System;
using System.Reflection;

using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core.Specific.Logging;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api.Configuration
{
    /// <summary>
    ///   Access installation settings for this system.
    /// </summary>
    public static class ConfigurationManager
    {
        /************************************************************************************/
        #region Member Variables

        private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);
        
        #endregion // Member Variables


        /************************************************************************************/
        #region Methods
        
        /// <summary>
        ///   Gets settings for an application.
        /// </summary>
        /// <param name="applicationId">
        ///   the application ID
        /// </param>
        /// <returns>
        ///   Settings for the application
        /// </returns>
        /// <exception cref="System.ArgumentException">
        ///   <para><paramref name="applicationId" /> is either <see langword="null" /> or the empty string.</para>
        /// </exception>
        /// <exception cref="Intuit.Jalrato.Esd.WinClient.Api.ApplicationNotRegisteredException">
        ///   The specified application is not registered.
        /// </exception>
        public static ApplicationSettings GetSettings(string applicationId)
        {
            // Every failure leaves as a BaseException. Other exceptions are wrapped in
            // GeneralException with the original as the inner exception.
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), applicationId);

                /* Validate parameters */
                ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

                /* Create and return new instance of application settings */
                return new ApplicationSettings(applicationId);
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

        /// <summary>
        ///   Gets settings for an application component.
        /// </summary>
        /// <param name="applicationId">
        ///   the parent application's ID
        /// </param>
        /// <param name="componentId">
        ///   the ID of the component within the specified application
        /// </param>
        /// <returns>
        ///   Settings for the specified application component.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        ///   <para><paramref name="applicationId" /> is either <see langword="null" /> or the empty string.</para>
        ///   <para>-- or --</para>
        ///   <para><paramref name="componentId" /> is either <see langword="null" /> or the empty string.</para>
        /// </exception>
        /// <exception cref="Intuit.Jalrato.Esd.WinClient.Api.ApplicationNotRegisteredException">
        ///   The specified application is not registered.
        /// </exception>
        /// <exception cref="Intuit.Jalrato.Esd.WinClient.Api.Exceptions.ComponentNotRegisteredException">
        ///   The specified component is not registered within the specified application.
        /// </exception>
        public static ComponentSettings GetSettings(string applicationId, string componentId)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), applicationId, componentId);

                /* Validate parameters */
                ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
                // The ComponentSettings constructor checks both ids again. Checking here first
                // reports applicationId before componentId.
                ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

                /* Create and return new instance of component settings */
                return new ComponentSettings(applicationId, componentId);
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

        /// <summary>
        /// Machine-wide settings. Each call returns a new instance that reads the registry and
        /// accessor fresh on every access.
        /// </summary>
        internal static GlobalSettings GetGlobalSettings()
        {
            mLog.Method(MethodBase.GetCurrentMethod());
            return new GlobalSettings();
        }

        #endregion // Methods
    }
}
