using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Runtime.Serialization;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;

namespace Intuit.Jalrato.Esd.WinClient.Api.Exceptions
{
    /// <summary>
    /// The application descriptor XML could not be read.
    /// </summary>
    [Serializable]
    public class ApplicationDescriptorFailedToLoadException : BaseException
    {
        public ApplicationDescriptorFailedToLoadException(string message) : base(message) { }
        public ApplicationDescriptorFailedToLoadException(string message, Exception ex) : base(message, ex) { }
        protected ApplicationDescriptorFailedToLoadException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// The application's descriptor could not be built from its store.
    /// </summary>
    [Serializable]
    public class ApplicationNotCreatedException : BaseException
    {
        public ApplicationNotCreatedException(string applicationId) : base("The application " + applicationId + " could not be created.") { }
        public ApplicationNotCreatedException(string applicationId, Exception ex) : base("The application " + applicationId + " could not be created.", ex) { }
        protected ApplicationNotCreatedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// The application is not registered on this machine.
    /// </summary>
    [Serializable]
    public class ApplicationNotRegisteredException : BaseException
    {
        public ApplicationNotRegisteredException(string applicationId) : base("The application " + applicationId + " is not registered.") { }
        protected ApplicationNotRegisteredException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// The component is not registered with the application.
    /// </summary>
    [Serializable]
    public class ComponentNotRegisteredException : BaseException
    {
        public ComponentNotRegisteredException(string applicationId, string componentId)
            : base("The component " + componentId + " is not registered with the application " + applicationId + ".") { }
        protected ComponentNotRegisteredException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// The Windows Firewall rules for shared downloads could not be changed.
    /// </summary>
    [Serializable]
    public class FailedToUpdateFirewallSettingsException : BaseException
    {
        public FailedToUpdateFirewallSettingsException(string message, Exception ex) : base(message, ex) { }
        protected FailedToUpdateFirewallSettingsException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// The delivery server could not be reached or answered wrongly.
    /// </summary>
    [Serializable]
    public class NetworkCommunicationException : BaseException
    {
        public NetworkCommunicationException(string message) : base(message) { }
        public NetworkCommunicationException(string message, Exception ex) : base(message, ex) { }
        public NetworkCommunicationException(WebExceptionStatus status, string message) : base(message) { Status = status; }
        protected NetworkCommunicationException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public WebExceptionStatus? Status { get; private set; }
    }

    /// <summary>
    /// The elevated service that the request needs is not available.
    /// </summary>
    [Serializable]
    public class RequestedServiceNotAvailableException : BaseException
    {
        public RequestedServiceNotAvailableException() : base("The requested service is not available.") { }
        protected RequestedServiceNotAvailableException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// A required key is missing from the application's configuration file.
    /// </summary>
    [Serializable]
    public class RequiredConfigEntryMissingException : BaseException
    {
        public RequiredConfigEntryMissingException(string key) : base("The configuration entry " + key + " is missing.") { }
        protected RequiredConfigEntryMissingException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// The server sent a delivery package of a type that this client does not handle.
    /// </summary>
    [Serializable]
    public class UnsupportedDeliveryPackageTypeException : BaseException
    {
        public UnsupportedDeliveryPackageTypeException(DeliveryPackageType type) : base("The delivery package type " + type + " is not supported.") { }
        protected UnsupportedDeliveryPackageTypeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// The error of one update package in a download or install of several.
    /// </summary>
    [Serializable]
    public class UpdatePackageError
    {
        public UpdatePackageError(string uniqueId, Exception error)
        {
            UniqueId = uniqueId;
            Error = error;
        }

        public string UniqueId { get; private set; }
        public Exception Error { get; private set; }
    }

    /// <summary>
    /// Some update packages failed; the message names each one and its error, the first is the inner exception.
    /// </summary>
    [Serializable]
    public class UpdatePackageErrorSummaryException : BaseException
    {
        private UpdatePackageErrorSummaryException(string message, Exception first) : base(message, first) { }
        protected UpdatePackageErrorSummaryException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// The summary of the errors, e.g. "Failed to install all updates: d~~n~1~win~Pkg~1~0: disk full".
        /// </summary>
        public static Exception CreateException(string message, List<UpdatePackageError> errors)
        {
            var text = new List<string>();
            foreach (UpdatePackageError error in errors)
            {
                text.Add(string.Format(CultureInfo.InvariantCulture, "{0}: {1}", error.UniqueId, error.Error.Message));
            }
            return new UpdatePackageErrorSummaryException(message + ": " + string.Join("; ", text), errors[0].Error);
        }
    }
}
