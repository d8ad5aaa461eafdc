/*
 * Serializable data for the context attached to every metrics event: the metrics source, the
 * application and its delivery target, the client's assembly and file versions and update
 * settings, and the operating system. ComputerInfo and OSInfo give a fuller description of the
 * machine, which RegistrationEvent carries. The names Version and OperatingSystem are declared in
 * this namespace, so inside it they refer to these classes and not to the System types.
 */
using System;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;

namespace Intuit.Jalrato.Esd.Core.Portable.Definitions.Metrics
{
    /// <summary>
    /// Where a metrics event happened: the application, the client and its settings, the OS.
    /// </summary>
    [Serializable]
    public class Context
    {
        public string MetricsSource { get; set; }
        public Application Application { get; set; }
        public EsdClient EsdClient { get; set; }
        /// <summary>
        /// This is Metrics.OperatingSystem, not System.OperatingSystem, because types declared in
        /// the namespace take precedence over the using System directive.
        /// </summary>
        public OperatingSystem OS { get; set; }
    }

    [Serializable]
    public class Application
    {
        public string ApplicationId { get; set; }
        /// <summary>
        /// The same target type that DeliveryPackageData uses, taken from the Definitions
        /// namespace.
        /// </summary>
        public DeliveryTargetData DeliveryTarget { get; set; }
    }

    [Serializable]
    public class EsdClient
    {
        /// <summary>
        /// This is Metrics.Version, not System.Version, for the same namespace-precedence reason.
        /// </summary>
        public Version Version { get; set; }
        public Settings Settings { get; set; }
        public string UserSolicited { get; set; }
        public bool IsMetricsSender { get; set; }
    }

    [Serializable]
    public class Version
    {
        public string Assembly { get; set; }
        public string File { get; set; }
    }

    [Serializable]
    public class Settings
    {
        public string AutomaticUpdateSettings { get; set; }
        public InstallSchedule InstallSchedule { get; set; }
        public SharedDownloadsSettings SharedDownloadsSettings { get; set; }
    }

    [Serializable]
    public class InstallSchedule
    {
        public string Day { get; set; }
        public string Time { get; set; }
    }

    [Serializable]
    public class SharedDownloadsSettings
    {
        public bool Client { get; set; }
        public bool Server { get; set; }
        public bool IsFeatureEnabled { get; set; }
    }

    [Serializable]
    public class OperatingSystem
    {
        public string Platform { get; set; }
        public string Version { get; set; }
        public string ServicePack { get; set; }
    }

    [Serializable]
    public class ComputerInfo
    {
        public string Locale { get; set; }
        public string ProcessorType { get; set; }
        public int ProcessorCount { get; set; }
        public long PhysicalRamInMB { get; set; }
        public long DiskSpaceInGB { get; set; }
        public long NetworkSpeedInBytesPerSecond { get; set; }
        public string ScreenResolution { get; set; }
        /// <summary>
        /// Nullable, so a missing index stays distinct from a score of zero.
        /// </summary>
        public float? WindowsExperienceIndex { get; set; }
        public OSInfo OSInfo { get; set; }
    }

    [Serializable]
    public class OSInfo
    {
        public string Platform { get; set; }
        public string Version { get; set; }
        public string ServicePack { get; set; }
        public string Edition { get; set; }
        public string Architecture { get; set; }
    }
}
