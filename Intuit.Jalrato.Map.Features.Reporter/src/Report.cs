using System.Collections.Generic;

namespace Intuit.Jalrato.Map.Features.Reporter
{
    /// <summary>
    /// A problem report being put together; appenders add the files that explain the problem.
    /// </summary>
    public class Report
    {
        private readonly List<string> mAttachments = new List<string>();

        public IList<string> Attachments
        {
            get { return mAttachments.AsReadOnly(); }
        }

        public void AddAttachment(string file)
        {
            if (!mAttachments.Contains(file))
            {
                mAttachments.Add(file);
            }
        }
    }

    /// <summary>
    /// Adds its own diagnostic information to a report.
    /// </summary>
    public interface IReportAppender
    {
        void AppendToReport(Report report);
    }

    /// <summary>
    /// An error that reports its own error code.
    /// </summary>
    public interface IReportErrorOverride
    {
        int? ErrorCode { get; }
    }
}
