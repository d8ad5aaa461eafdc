using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Security.Permissions;

using Intuit.Jalrato.Map.Features.Reporter;
using Intuit.Jalrato.Esd.Client.Common.Logging;
using Intuit.Jalrato.Esd.Client.Common.Utilities;

namespace Intuit.Jalrato.Esd.WinClient.Api
{
    /// <summary>
    /// Provides a base class for other ESD exception classes.
    /// </summary>
    [Serializable]
    public abstract class BaseException : Exception, IReportAppender
    {
        /// <summary>
        /// Protected constructor which performs deserialization in remote invocation scenarios.
        /// Do not call this constructor for any reason other than unmarshaling the exception.
        /// </summary>
        /// <param name="info">The object to deserialize from.</param>
        /// <param name="context">The source of the serialized object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected BaseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Serialization members used to pass exceptions through remoting.
        /// </summary>
        /// <param name="info">The object to serialize into.</param>
        /// <param name="context">The source object to be serialized into <paramref name="info"/>.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Adds nothing beyond the base class, so a derived exception that adds fields must
            // override this method and store them itself, or they are lost when the exception
            // crosses a remoting boundary.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// See Exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected BaseException()
        { }

        /// <summary>
        /// See Exception.
        /// </summary>
        /// <param name="message"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected BaseException(string message)
            : base(message)
        { }

        /// <summary>
        /// See Exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected BaseException(string message, Exception ex)
            : base(message, ex)
        { }

        /// <summary>
        /// Appends data to the Map report callback method.
        /// </summary>
        /// <param name="report">The MAP report object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AppendToReport(
            Report report)
        {
            // An exception thrown while a report is being built must not escape, because it would
            // hide the error being reported. Any failure is logged and the report is left with
            // whatever was appended before it.
            try
            {
                ReportAppender.AppendEsdDiagnosticInfo(report);
            }
            catch (Exception ex)
            {
                mLog.Error("Failed to append data to the report. ", ex);
            }
        }

        /// <summary>
        /// The logger is keyed to the type that declares this line, so every derived exception logs
        /// under BaseException and not under its own type.
        /// </summary>
        private static ClientLogger mLog = ClientLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
