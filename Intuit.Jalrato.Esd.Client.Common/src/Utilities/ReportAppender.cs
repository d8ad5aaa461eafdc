using System.IO;
using Intuit.Jalrato.Map.Features.Reporter;

namespace Intuit.Jalrato.Esd.Client.Common.Utilities
{
    public static class ReportAppender
    {
        /// <summary>
        /// Attaches the client's log files to the report.
        /// </summary>
        public static void AppendEsdDiagnosticInfo(Report report)
        {
            foreach (string file in Directory.GetFiles(ClientDirectoryUtilities.GetLogFileDirectory(), "*.log"))
            {
                report.AddAttachment(file);
            }
        }
    }
}
