/*
 * Tests several services over one temporary folder that also serves as the configuration folder.
 * The constructor writes a configuration file whose ReturnsFolder item points at that same folder
 * and registers TaxReturnService in Ioc. The returns test creates empty files with chosen write
 * times and adds some of them to the service's recent list before listing. The remaining tests
 * need only the objects they build.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.UI;
using Intuit.Dalvevik.Quaroria.Service.Reporter;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.UseCase.Forms.ViewModel;
using Xunit;

namespace Intuit.Dalvevik.Quaroria.UseCase.Tests
{
    // The services that part 013 writes for its use cases: the returns on this computer, alerts,
    // problem reports, and the forms' history.
    public class ServicesTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ServicesTests()
        {
            Directory.CreateDirectory(folder);
            // The ReturnsFolder item is set to the folder the tests write their return files into.
            File.WriteAllText(Path.Combine(folder, "WntaConfiguration.xml"),
                "<Configuration><Item Key='Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxReturnService.ReturnsFolder'>" + folder + "</Item></Configuration>");
            ConfigManager.ConfigDirectory = folder;
            Ioc.Register<ITaxReturnService>(TaxReturnService.Instance);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Writes an empty return file and backdates its write time, so a test can give files
        /// different ages.
        /// </summary>
        private void Return(string name, int daysAgo)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, "");
            File.SetLastWriteTime(path, DateTime.Now.AddDays(-daysAgo));
        }

        [Fact]
        public void ExistingReturnsAreListedLastUsedFirst()
        {
            Return("Newer.tax2018", 1);
            Return("Older.tax2018", 3);
            Return("LastYear.taxprior", 2);
            // By file time Gone is the newest, but it is deleted before listing.
            Return("Gone.tax2018", 0);

            // The user's list, as saves and opens enter them: the last used first, whatever the
            // files' times; a file gone is not listed.
            TaxReturnService.Instance.AddReturn(Path.Combine(folder, "Newer.tax2018"));
            TaxReturnService.Instance.AddReturn(Path.Combine(folder, "Older.tax2018"));
            TaxReturnService.Instance.AddReturn(Path.Combine(folder, "Gone.tax2018"));
            File.Delete(Path.Combine(folder, "Gone.tax2018"));

            // The comparer follows the order of the AddReturn calls, not the file times: Older was
            // added after Newer, so it comes first even though its file is two days older.
            var presenter = new TaxReturnPresenter { ExistingReturnSortComparer = new MostRecentlyUsedExistingReturnComparer() };
            Assert.Equal(new[] { "Older", "Newer" }, presenter.GetExistingReturns().Select(r => r.DisplayName));
            // The .taxprior file needs no AddReturn; it is offered for transfer and is not listed
            // among existing returns.
            Assert.Equal(new[] { "LastYear" }, presenter.TransferableReturns.Select(r => r.DisplayName));
        }

        [Fact]
        public void GroupTemplatesAreFilteredByScopeAndId()
        {
            var federal = new GroupTemplate("rt", "F1040") { AgencyScope = GroupTemplate.AgencyScopeType.Federal };
            var state = new GroupTemplate("rt", "CA540") { AgencyScope = GroupTemplate.AgencyScopeType.State };
            Assert.True(new AgencyScopeGroupTemplateFilter(GroupTemplate.AgencyScopeType.Federal).Accept(federal));
            Assert.False(new AgencyScopeGroupTemplateFilter(GroupTemplate.AgencyScopeType.Federal).Accept(state));
            // An empty id list accepts every template.
            Assert.True(new SpecificGroupTemplateFilter("").Accept(state));
            // A template is accepted when its id appears in the comma-separated list.
            Assert.True(new SpecificGroupTemplateFilter("F1040, W2").Accept(federal));
            Assert.False(new SpecificGroupTemplateFilter("F1040, W2").Accept(state));
        }

        [Fact]
        public void AnAlertIsAnsweredByTheRegisteredHandler()
        {
            string shown = null;
            // The handler receives the caption, prompt, buttons, icon and legacy error; the
            // DialogResult it returns is both returned by Show and stored on the alert.
            AlertService.Instance.RegisterAlertHandler((caption, prompt, buttons, icon, legacyError) =>
            {
                shown = prompt + "/" + buttons + "/" + legacyError;
                return DialogResult.No;
            });
            var alert = new AlertEventArgs("Save changes?", MessageBoxButtons.YesNo) { LegacyError = 604 };

            Assert.Equal(DialogResult.No, AlertService.Instance.Show(alert));
            Assert.Equal(DialogResult.No, alert.Result);
            Assert.Equal("Save changes?/YesNo/604", shown);
        }

        [Fact]
        public void AProblemReportIsWrittenWithItsProperties()
        {
            var reporter = new ProblemReporterService { ReportFolder = Path.Combine(folder, "reports") };
            // The returned code names the report file, which is written in the background.
            long code = reporter.SendReportInBackground(this, new IOException("disk full"), "Save", new Dictionary<string, string> { { "Operation", "Save" } }, false);

            string report = Path.Combine(reporter.ReportFolder, "report-" + code + ".txt");
            string text = string.Empty;
            // Polls up to 50 times at 100 ms, about five seconds in all, until the file holds the
            // exception message.
            for (int i = 0; i < 50 && !text.Contains("disk full"); i++)
            {
                Thread.Sleep(100);
                text = File.Exists(report) ? File.ReadAllText(report) : string.Empty;
            }

            // The report holds the about text and each property as a "name: value" line.
            Assert.Contains("About: Save", text);
            Assert.Contains("Operation: Save", text);
            Assert.Contains("disk full", text);
        }

        [Fact]
        public void TheFormShownBeforeTheClosedOneComesBack()
        {
            var history = new HistoryCommand();
            history.AddToHistory("1040:1");
            history.AddToHistory("W2:1");
            // Removing 1040:1 below leaves no copy of it, so once W2:1 is removed too the history
            // is empty.
            history.AddToHistory("1040:1");
            Assert.Equal("1040:1", history.GetTheLastFormInHistory());
            history.RemoveFromHistory("1040:1");
            Assert.Equal("W2:1", history.GetTheLastFormInHistory());
            history.RemoveFromHistory("W2:1");
            Assert.Null(history.GetTheLastFormInHistory());
        }
    }
}
