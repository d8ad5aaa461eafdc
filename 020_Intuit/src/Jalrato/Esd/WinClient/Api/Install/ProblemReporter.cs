using Intuit.Jalrato.Map.Features.Reporter;

namespace Intuit.Jalrato.Esd.WinClient.Api.Install
{
    /// <summary>
    /// Interim stand-in, until part 015 builds: 015's ProblemReportAppender.CreateReportAppender is
    /// the appender the installer's problem reports take (issue 13 joins them and drops this file).
    /// Meanwhile the report gets no update-client section.
    /// </summary>
    public static class ProblemReporter
    {
        public static IReportAppender CreateReportAppender()
        {
            return new NoSection();
        }

        private class NoSection : IReportAppender
        {
            public void AppendToReport(Report report)
            {
            }
        }
    }
}
