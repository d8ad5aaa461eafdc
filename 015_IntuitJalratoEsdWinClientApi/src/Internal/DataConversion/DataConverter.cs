using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Core.Portable.Definitions.Metrics;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.Client.BusinessLogic;
using Intuit.Jalrato.Esd.Core.Portable.Exceptions;
using Intuit.Jalrato.Esd.WinClient.Api.Content;
using Intuit.Jalrato.Esd.WinClient.Api.Exceptions;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataConversion.Builders;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;
using Intuit.Jalrato.Esd.Core.Portable.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.DataConversion
{
    /// <summary>
    /// This class contains static methods that convert the "serializeable" data contracts used to serialize content and
    /// telemetry data to disk and transfer it over the internet, into the richer objects exposed in the SDK.
    /// </summary>
    internal class DataConverter
    {
        /// <summary>
        /// The offset specifier "zzz" renders the local UTC offset, for example
        /// 2015-03-04T09:05:00-08:00; the seconds carry no fraction.
        /// </summary>
        private const string ISO_8601_DATE_TIME_FORMAT = "yyyy-MM-ddTHH:mm:sszzz";

        /// <summary>
        /// One logger for the whole static class, named after the declaring type found by
        /// reflection so the name follows the class if it is renamed.
        /// </summary>
        private static readonly ApiLogger sLogger = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        #region Package Conversion

        /// <summary>
        /// Take in the serialized package data contract which is provided by the ESD service xml content, convert it into
        /// the appropriate package type specified by the data, populate the package objects with data, and return the
        /// result.
        /// </summary>
        /// <param name="data">The serializeable form of the package</param>
        /// <param name="applicationId">The ID of the application associated with the package data</param>
        /// <returns>A populated delivery package object</returns>
        internal static DeliveryPackage Convert(DeliveryPackageData data, string applicationId)
        {
            // Only three package types can be built; any other type throws below instead of
            // returning a partly filled package.
            IDeliveryPackageBuilder builder = null;

            if (data.DeliveryPackageType == DeliveryPackageType.NotificationPackage)
            {
                builder = new NotificationBuilder();
            }
            else if (data.DeliveryPackageType == DeliveryPackageType.MicrosoftPatchSetUpdatePackage)
            {
                builder = new MicrosoftPatchSetUpdatePackageBuilder();
            }
            else if (data.DeliveryPackageType == DeliveryPackageType.MicrosoftInstallerSetUpdatePackage)
            {
                builder = new MicrosoftInstallerSetUpdatePackageBuilder();
            }
            else
            {
                // Nothing is built for an unsupported type, so callers see the exception rather
                // than a null package.
                throw new UnsupportedDeliveryPackageTypeException(data.DeliveryPackageType);
            }

            // ApplicationId is not part of the serialized package data, so it is set after the
            // builder has finished.
            DeliveryPackage package = builder.Build(data);

            package.ApplicationId = applicationId;

            return package;
        }

        #endregion // Package Conversion

        #region Metrics Conversion

        /// <summary>
        /// Converts activity data into metric telemetry events.
        /// </summary>
        /// <param name="activities">The activity data list to be converted.</param>
        /// <returns>The metric telemetry events resulting from the conversion.</returns>
        internal static Events Convert(List<ActivityBase> activities)
        {
            // An empty input list yields an Events object whose ApplicationEvents and SystemEvents
            // are never assigned.
            Events events = new Events();

            if (activities.Count > 0)
            {
                // Read once per batch rather than per activity; it may be null when the setting
                // cannot be read, and every event in the batch then carries a null source.
                string metricsSource = GetMetricsSource();

                List<ApplicationEvent> applicationEvents = new List<ApplicationEvent>();
                List<SystemEvent> systemEvents = new List<SystemEvent>();

                // Activities of a type not matched below are silently dropped, and the order of
                // the checks matters because a subclass would be caught by the first branch it
                // matches.
                foreach (ActivityBase activity in activities)
                {
                    InstallUpdateActivity installUpdateActivity = activity as InstallUpdateActivity;
                    if (installUpdateActivity != null)
                    {
                        if (installUpdateActivity.IsSuccessful)
                        {
                            InstallPackageSuccessEvent installPackageSuccessEvent = new InstallPackageSuccessEvent();

                            installPackageSuccessEvent.Context = GetContext(metricsSource, installUpdateActivity);
                            installPackageSuccessEvent.StartTime = GetStartDateTime(installUpdateActivity);
                            installPackageSuccessEvent.EndTime = GetEndDateTime(installUpdateActivity);

                            // A package identifier is only attached when the activity knows its
                            // package, since GetPackageIdentifier dereferences UpdatePackage
                            // without a check.
                            if (installUpdateActivity.UpdatePackage != null)
                            {
                                installPackageSuccessEvent.PackageIdentifier = GetPackageIdentifier(installUpdateActivity);
                            }

                            installPackageSuccessEvent.FallbackMode = installUpdateActivity.FallbackMode;
                            installPackageSuccessEvent.FallbackTrigger = installUpdateActivity.FallbackTrigger;

                            applicationEvents.Add(installPackageSuccessEvent);
                        }
                        else
                        {
                            InstallPackageFailureEvent failureEvent = new InstallPackageFailureEvent();

                            failureEvent.Context = GetContext(metricsSource, installUpdateActivity);
                            failureEvent.StartTime = GetStartDateTime(installUpdateActivity);
                            failureEvent.EndTime = GetEndDateTime(installUpdateActivity);
                            // ErrorResult is only non-null for unsuccessful activities, which this
                            // branch guarantees.
                            failureEvent.ErrorResult = GetErrorResult(installUpdateActivity);

                            if (installUpdateActivity.UpdatePackage != null)
                            {
                                failureEvent.PackageIdentifier = GetPackageIdentifier(installUpdateActivity);
                            }

                            failureEvent.FallbackMode = installUpdateActivity.FallbackMode;
                            failureEvent.FallbackTrigger = installUpdateActivity.FallbackTrigger;

                            applicationEvents.Add(failureEvent);
                        }
                    }
                    else if (activity is DownloadUpdateActivity)
                    {
                        DownloadUpdateActivity downloadUpdateActivity = (DownloadUpdateActivity)activity;

                        if (downloadUpdateActivity.IsSuccessful)
                        {
                            DownloadPackageSuccessEvent downloadPackageSuccessEvent = new DownloadPackageSuccessEvent();

                            downloadPackageSuccessEvent.Context = GetContext(metricsSource, downloadUpdateActivity);
                            downloadPackageSuccessEvent.StartTime = GetStartDateTime(downloadUpdateActivity);
                            downloadPackageSuccessEvent.EndTime = GetEndDateTime(downloadUpdateActivity);

                            if (downloadUpdateActivity.UpdatePackage != null)
                            {
                                downloadPackageSuccessEvent.PackageIdentifier = GetPackageIdentifier(downloadUpdateActivity);
                            }

                            applicationEvents.Add(downloadPackageSuccessEvent);
                        }
                        else
                        {
                            DownloadPackageFailureEvent failureEvent = new DownloadPackageFailureEvent();

                            failureEvent.Context = GetContext(metricsSource, downloadUpdateActivity);
                            failureEvent.StartTime = GetStartDateTime(downloadUpdateActivity);
                            failureEvent.EndTime = GetEndDateTime(downloadUpdateActivity);
                            failureEvent.ErrorResult = GetErrorResult(downloadUpdateActivity);

                            if (downloadUpdateActivity.UpdatePackage != null)
                            {
                                failureEvent.PackageIdentifier = GetPackageIdentifier(downloadUpdateActivity);
                            }

                            failureEvent.BytesTransferred = downloadUpdateActivity.BytesTransferred;
                            // The failed file is always attached to a download failure, even when
                            // both its name and URL are null.
                            failureEvent.FailedFile = new File();
                            failureEvent.FailedFile.LocalName = downloadUpdateActivity.FailedFileLocalName;
                            failureEvent.FailedFile.Url = downloadUpdateActivity.FailedFileUrl;

                            applicationEvents.Add(failureEvent);
                        }
                    }
                    else if (activity is CheckForUpdatesActivity)
                    {
                        // Only failures are reported for update checks; a successful check also
                        // lands here but no event is added for it.
                        CheckForUpdatesActivity checkForUpdatesActivity = (CheckForUpdatesActivity)activity;

                        CheckForUpdatesFailureEvent failureEvent = new CheckForUpdatesFailureEvent();

                        failureEvent.Context = GetContext(metricsSource, checkForUpdatesActivity);
                        failureEvent.StartTime = GetStartDateTime(checkForUpdatesActivity);
                        failureEvent.EndTime = GetEndDateTime(checkForUpdatesActivity);
                        failureEvent.ErrorResult = GetErrorResult(checkForUpdatesActivity);

                        if (!checkForUpdatesActivity.IsSuccessful)
                        {
                            applicationEvents.Add(failureEvent);
                        }
                    }
                    else if (activity is SystemActivity)
                    {
                        SystemActivity systemActivity = (SystemActivity)activity;

                        ErrorEvent systemEvent = new ErrorEvent();

                        systemEvent.Context = GetContext(metricsSource, systemActivity);
                        // Error events carry a single point in time, taken from the start of the
                        // activity; the end time is not reported.
                        systemEvent.DateTime = GetStartDateTime(systemActivity);
                        systemEvent.ErrorResult = GetErrorResult(systemActivity);

                        systemEvents.Add(systemEvent);
                    }
                    else if (activity is RegistrationActivity)
                    {
                        RegistrationActivity registrationActivity = activity as RegistrationActivity;

                        RegistrationEvent registrationEvent = new RegistrationEvent();

                        registrationEvent.Context = GetContext(metricsSource, registrationActivity);
                        registrationEvent.StartTime = GetStartDateTime(registrationActivity);
                        registrationEvent.EndTime = GetEndDateTime(registrationActivity);
                        registrationEvent.ComputerInfo = GetComputerInfo(registrationActivity);

                        applicationEvents.Add(registrationEvent);
                    }
                }

                // System errors and application events travel in separate arrays; both are empty,
                // not null, when the batch had nothing of that kind.
                events.ApplicationEvents = applicationEvents.ToArray();

                events.SystemEvents = systemEvents.ToArray();
            }

            return events;
        }

        /// <summary>
        /// Generates a Metrics data contract Client object from the activity object.
        /// </summary>
        /// <param name="activity">The activity object.</param>
        /// <returns>A filled out Client object from the activity.</returns>
        internal static EsdClient GetClient(ActivityBase activity)
        {
            Settings settings = new Settings();

            // Automatic Update Settings.
            if (activity.AutomaticUpdateSetting != null)
            {
                settings.AutomaticUpdateSettings = activity.AutomaticUpdateSetting.Value.ToString();
            }

            InstallSchedule autoInstallSchedule = null;

            // Auto Install Schedule.
            if (activity.AutoInstallSchedule != null)
            {
                autoInstallSchedule = new InstallSchedule();
                // Only the time of day is meaningful here, but the full date-time format is used,
                // so the date part of the stored value is sent as well.
                autoInstallSchedule.Time = activity.AutoInstallSchedule.TimeOfDay.ToString(ISO_8601_DATE_TIME_FORMAT, new CultureInfo("en-US"));
                autoInstallSchedule.Day = activity.AutoInstallSchedule.DaysOfWeek.ToString();

                settings.InstallSchedule = autoInstallSchedule;
            }

            Core.Portable.Definitions.Metrics.Version version = new Core.Portable.Definitions.Metrics.Version();

            // Client Assembly Version.
            version.Assembly = activity.ClientAssemblyVersion;

            // Client File Version.
            version.File = activity.ClientFileVersion;

            EsdClient esdClient = new EsdClient();

            // Settings.
            esdClient.Settings = settings;

            UpdateActivity updateActivity = activity as UpdateActivity;
            if (updateActivity != null)
            {
                // User Solicited.
                esdClient.UserSolicited = updateActivity.UserSolicited.ToString();
            }
            else
            {
                // Activities that are not update activities have no notion of being user
                // solicited, so a fixed "Unknown" is sent instead of a boolean string.
                esdClient.UserSolicited = "Unknown";
            }

            // Is Metrics Sender.
            if (activity.IsMetricsSender != null)
            {
                esdClient.IsMetricsSender = (bool)activity.IsMetricsSender;
            }
            else
            {
                // A missing flag is reported as not being the metrics sender.
                esdClient.IsMetricsSender = false;
            }

            // Version.
            esdClient.Version = version;

            // Shared Downloads data.
            esdClient.Settings.SharedDownloadsSettings = new SharedDownloadsSettings();

            // Settings was assigned above, so the shared downloads block is attached to the same
            // object returned in esdClient.Settings.
            esdClient.Settings.SharedDownloadsSettings.Client = activity.SharedDownloadsClient;
            esdClient.Settings.SharedDownloadsSettings.Server = activity.SharedDownloadsServer;
            esdClient.Settings.SharedDownloadsSettings.IsFeatureEnabled = activity.SharedDownloadsFeatureEnabled;

            return esdClient;
        }

        /// <summary>
        /// Generates a Metrics data contract Application object from the activity object.
        /// </summary>
        /// <param name="activity">The activity object.</param>
        /// <returns>A filled out Application object from the activity.</returns>
        internal static Application GetApplication(ActivityBase activity)
        {
            Application application = new Application();

            // Application ID.
            application.ApplicationId = activity.ApplicationId;

            // Delivery target.
            application.DeliveryTarget = GetDeliveryTarget(activity);

            return application;
        }

        /// <summary>
        /// Generates a Metrics data contract DeliveryTarget object from the activity object.
        /// </summary>
        /// <param name="activity">The activity object.</param>
        /// <returns>A filled out DeliveryTarget object from the activity.</returns>
        internal static DeliveryTargetData GetDeliveryTarget(ActivityBase activity)
        {
            DeliveryTargetData deliveryTarget = new DeliveryTargetData();

            // Parent Name.
            deliveryTarget.ParentName = activity.DeliveryTargetParentName;

            // Name.
            deliveryTarget.Name = activity.DeliveryTargetName;

            // Domain.
            deliveryTarget.Domain = activity.DeliveryTargetDomain;

            // Platform is always Windows.
            deliveryTarget.Platform = "Windows";

            // Version.
            deliveryTarget.Version = activity.DeliveryTargetVersion;

            return deliveryTarget;
        }

        /// <summary>
        /// Generates a Metrics data contract OperatingSystem object from the activity object.
        /// </summary>
        /// <param name="activity">The activity object.</param>
        /// <returns>A filled out OperatingSystem object from the activity.</returns>
        internal static Core.Portable.Definitions.Metrics.OperatingSystem GetOS(ActivityBase activity)
        {
            Core.Portable.Definitions.Metrics.OperatingSystem os = new Core.Portable.Definitions.Metrics.OperatingSystem();

            // Service Pack.
            os.ServicePack = activity.OSServicePack;

            // Version.
            os.Version = activity.OSVersion;

            // Platform is always Windows.
            os.Platform = "Windows";

            return os;
        }

        /// <summary>
        /// Generates a Metrics data contract Context object from the activity and metric source objects.
        /// </summary>
        /// <param name="metricsSource">The metrics source identifier.</param>
        /// <param name="activity">An activity object.</param>
        /// <returns>A filled out Context object from the activity.</returns>
        internal static Context GetContext(string metricsSource, ActivityBase activity)
        {
            Context context = new Context();

            // Metrics Source.
            context.MetricsSource = metricsSource;

            // Application.
            context.Application = GetApplication(activity);

            // ESD Client.
            context.EsdClient = GetClient(activity);

            // OS.
            context.OS = GetOS(activity);

            return context;
        }

        /// <summary>
        /// Gets the computer info from activity object.
        /// </summary>
        /// <returns>Computer info.</returns>
        private static ComputerInfo GetComputerInfo(RegistrationActivity regActivity)
        {
            ComputerInfo info = new ComputerInfo();

            info.Locale = regActivity.Locale;
            info.ProcessorType = regActivity.ProcessorType;
            info.ProcessorCount = regActivity.ProcessorCount;
            info.PhysicalRamInMB = regActivity.PhysicalRamInMB;
            info.DiskSpaceInGB = regActivity.DiskSpaceInGB;
            info.NetworkSpeedInBytesPerSecond = regActivity.NetworkSpeedInBytesPerSecond;
            info.ScreenResolution = regActivity.ScreenResolution;
            info.WindowsExperienceIndex = regActivity.WindowsExperienceIndex;
            info.OSInfo = new OSInfo();
            // Fixed for the same reason as the other platform fields in this class.
            info.OSInfo.Platform = "Windows";
            info.OSInfo.Version = regActivity.OSVersion;
            info.OSInfo.ServicePack = regActivity.OSServicePack;
            info.OSInfo.Edition = regActivity.OSEdition;
            info.OSInfo.Architecture = regActivity.OSArchitecture;

            return info;
        }

        /// <summary>
        /// Generates a Metrics data contract ErrorResult object from the activity object.
        /// </summary>
        /// <param name="activity">The activity object.</param>
        /// <returns>A filled out ErrorResult object from the activity.</returns>
        internal static ErrorResult GetErrorResult(ActivityBase activity)
        {
            ErrorResult errorResult = null;

            // A successful activity yields null, so success events never carry an error block.
            if (!activity.IsSuccessful)
            {
                errorResult = new ErrorResult();

                // Details.
                errorResult.Details = activity.ErrorDetails;

                // Message.
                errorResult.Message = activity.ErrorMessage;

                // Stack Trace.
                if ((activity as ActivityBase).Error != null)
                {
                    errorResult.StackTrace = (activity as ActivityBase).Error.StackTrace;
                }

                // Result code.
                if (activity.ResultCode != null)
                {
                    errorResult.ResultCode = activity.ResultCode;
                }
                else
                {
                    // A missing result code is sent as -1 so the field is never empty in a failure
                    // report.
                    errorResult.ResultCode = -1;
                }
            }

            return errorResult;
        }

        /// <summary>
        /// Generates a Metrics data contract PackageIdentifier object from the activity object.
        /// </summary>
        /// <param name="activity">The activity object.</param>
        /// <returns>A filled out PackageIdentifier object from the activity.</returns>
        internal static PackageIdentifier GetPackageIdentifier(UpdateActivity activity)
        {
            // The caller must make sure UpdatePackage is not null.
            PackageIdentifier packageIdentifier = new PackageIdentifier();

            // Package name.
            packageIdentifier.PackageName = activity.UpdatePackage.InternalName;

            // Major version.
            packageIdentifier.MajorVersion = activity.UpdatePackage.MajorVersion;

            // Minor version.
            packageIdentifier.MinorVersion = activity.UpdatePackage.MinorVersion;

            // Domain.
            packageIdentifier.Domain = activity.UpdatePackage.Domain;

            return packageIdentifier;
        }

        /// <summary>
        /// Gets the start datetime from the activity as a formatted string.
        /// </summary>
        internal static string GetStartDateTime(ActivityBase activity)
        {
            // en-US is forced so the output does not depend on the user's culture settings, which
            // could change the digits or separators.
            return activity.StartDateTime.ToString(ISO_8601_DATE_TIME_FORMAT, new CultureInfo("en-US"));
        }

        /// <summary>
        /// Gets the end datetime from the activity as a formatted string.
        /// </summary>
        internal static string GetEndDateTime(ActivityBase activity)
        {
            return activity.EndDateTime.ToString(ISO_8601_DATE_TIME_FORMAT, new CultureInfo("en-US"));
        }

        /// <summary>
        /// Gets the metrics source. This DLL lives in Intuit's ESD Hub product, which has the MetricsSource setting.
        /// Since this DLL is also directly references and distributed in AGUS, and AGUS doesn't have this setting,
        /// we preserve backwards-compatibility here.
        /// </summary>
        private static string GetMetricsSource()
        {
            // Some hosts have no MetricsSource setting; a failure is logged as a warning and null
            // is returned so metrics are still produced.
            try
            {
                SettingsDataAccessor accessor = new SettingsDataAccessor();
                return accessor.GetMetricsSource();
            }
            catch (Exception e)
            {
                sLogger.Warning("Failed to get the Metrics Source.", e);
            }

            return null;
        }

        #endregion
    }
}
