/*
 * Supplies an IReportAppender that adds ESD diagnostic information to a MAP report. Instances come
 * only from the static factory, which logs the call and wraps any non-ESD exception in
 * GeneralException. AppendToReport hands the report to ReportAppender.AppendEsdDiagnosticInfo and
 * logs any failure instead of rethrowing it.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

using Intuit.Jalrato.Map.Features.Reporter;
using Intuit.Jalrato.Esd.Core.Specific.Logging;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api
{
    /// <summary>
    /// Appends ESD diagnostic information to MAP reports.
    /// </summary>
    public class ProblemReportAppender : IReportAppender
    {
        private static ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Creates a new report appender.
        /// </summary>
        /// <returns>The report appender.</returns>
        public static IReportAppender CreateReportAppender()
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod());

                return new ProblemReportAppender();
            }
            catch (Exception ex)
            {
                mLog.Error(ex);
                // ESD exceptions derived from BaseException pass through unchanged; any other
                // exception is wrapped, with the original kept as the inner exception.
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Private, so callers must go through CreateReportAppender.
        /// </summary>
        private ProblemReportAppender()
        {
        }

        #region IReportAppender Members

        /// <summary>
        /// Appends data to the Map report callback method.
        /// </summary>
        /// <param name="report">The MAP report object.</param>
        public void AppendToReport(Report report)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), new object[] { report });
                ReportAppender.AppendEsdDiagnosticInfo(report);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so a failure while gathering ESD data
                // never escapes to the code building the report.
                mLog.Error(ex);
            }
        }

        #endregion
    }
}
