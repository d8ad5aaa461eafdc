/*
 * Serializable metrics payloads. An Events batch holds application events, which have start and
 * end times, and system events; each event carries a Context. Install and download failure events
 * derive from the matching success events and add an ErrorResult, so a failure reports the same
 * package data as a success. The XmlInclude attributes name the derived types XmlSerializer should
 * accept in the arrays typed by the abstract bases.
 */
using System;
using System.Xml.Serialization;

namespace Intuit.Jalrato.Esd.Core.Portable.Definitions.Metrics
{
    /// <summary>
    /// The metrics that the client sends to the server: application events (installs, downloads,
    /// checks, registrations) and system events (errors), each with the context it happened in.
    /// </summary>
    [Serializable]
    public class Events
    {
        public ApplicationEvent[] ApplicationEvents { get; set; }
        public SystemEvent[] SystemEvents { get; set; }
    }

    [Serializable]
    [XmlInclude(typeof(InstallPackageFailureEvent)), XmlInclude(typeof(DownloadPackageFailureEvent))]
    [XmlInclude(typeof(CheckForUpdatesFailureEvent)), XmlInclude(typeof(RegistrationEvent))]
    public abstract class ApplicationEvent
    {
        public Context Context { get; set; }
        /// <summary>
        /// Times are plain strings; nothing here formats or parses them.
        /// </summary>
        public string StartTime { get; set; }
        public string EndTime { get; set; }
    }

    [Serializable]
    [XmlInclude(typeof(ErrorEvent))]
    public abstract class SystemEvent
    {
        public Context Context { get; set; }
    }

    [Serializable]
    public class InstallPackageSuccessEvent : ApplicationEvent
    {
        public PackageIdentifier PackageIdentifier { get; set; }
        public bool FallbackMode { get; set; }
        /// <summary>
        /// Nullable, so an absent trigger is distinct from trigger zero.
        /// </summary>
        public int? FallbackTrigger { get; set; }
    }

    /// <summary>
    /// Inherits PackageIdentifier, FallbackMode and FallbackTrigger, so a failed install carries
    /// the success fields and also the error.
    /// </summary>
    [Serializable]
    public class InstallPackageFailureEvent : InstallPackageSuccessEvent
    {
        public ErrorResult ErrorResult { get; set; }
    }

    [Serializable]
    public class DownloadPackageSuccessEvent : ApplicationEvent
    {
        public PackageIdentifier PackageIdentifier { get; set; }
    }

    /// <summary>
    /// Adds the error, the bytes moved so far and the file in question to the download success
    /// fields.
    /// </summary>
    [Serializable]
    public class DownloadPackageFailureEvent : DownloadPackageSuccessEvent
    {
        public ErrorResult ErrorResult { get; set; }
        public long BytesTransferred { get; set; }
        public File FailedFile { get; set; }
    }

    [Serializable]
    public class CheckForUpdatesFailureEvent : ApplicationEvent
    {
        public ErrorResult ErrorResult { get; set; }
    }

    [Serializable]
    public class RegistrationEvent : ApplicationEvent
    {
        public ComputerInfo ComputerInfo { get; set; }
    }

    [Serializable]
    public class ErrorEvent : SystemEvent
    {
        public string DateTime { get; set; }
        public ErrorResult ErrorResult { get; set; }
    }

    [Serializable]
    public class ErrorResult
    {
        /// <summary>
        /// Nullable, so an error without a numeric code leaves it empty rather than reporting zero.
        /// </summary>
        public int? ResultCode { get; set; }
        public string Message { get; set; }
        public string Details { get; set; }
        public string StackTrace { get; set; }
    }

    [Serializable]
    public class File
    {
        public string LocalName { get; set; }
        public string Url { get; set; }
    }

    [Serializable]
    public class PackageIdentifier
    {
        public string Domain { get; set; }
        public string PackageName { get; set; }
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
    }
}
