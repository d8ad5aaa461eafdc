using System.Diagnostics;
using Intuit.Jalrato.Esd.Client.Common.Logging;
using Intuit.Jalrato.Esd.Core.Specific.RestartManager;
using Intuit.Jalrato.Map.Features.Reporter;
using Xunit;

namespace Intuit.Jalrato.Esd.WinClient.Api.Tests
{
    /// <summary>
    /// What the host application asks of the client: its restart after an update, and the client's part of a problem report.
    /// </summary>
    public class HostTests
    {
        [Fact]
        public void TheRestartIsRegisteredWithTheProcessToCloseWhileUpdating()
        {
            ApplicationRestartManager.RegisterApplicationRestart("/resume", true);

            Assert.Equal("/resume", ApplicationRecovery.RestartCommandLine);
            Assert.Equal(Process.GetCurrentProcess().Id, ApplicationRecovery.ProcessToExitWhenUpdating);
        }

        [Fact]
        public void AProblemReportGetsTheClientsLog()
        {
            var report = new Report();

            ProblemReportAppender.CreateReportAppender().AppendToReport(report);

            Assert.Contains(ClientLogger.LogFile, report.Attachments);
        }
    }
}
