using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.UI;
using Intuit.Dalvevik.Map.UI.WinForm;
using Intuit.Dalvevik.Quaroria.Kernel;
using Intuit.Dalvevik.Quaroria.Service.Authentication;
using Intuit.Dalvevik.Quaroria.Service.CloudStore;
using Intuit.Dalvevik.Quaroria.Service.Reporter;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.Service.TaxPersistence;
using Intuit.Dalvevik.Quaroria.UseCase;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
using Intuit.Dalvevik.Quaroria.UseCase.Startup;
using Intuit.Dalvevik.Quaroria.UseCase.TaxReturn;
using Xunit;

namespace Intuit.Dalvevik.Quaroria.App.Tests
{
    // The return's life cycle from the start as Main makes it (less the window, as in StartTests,
    // whose collection this shares: both use the program's singletons): the configuration that
    // New and Open need, the password on Save As and its change, the return manager's list, Delete.
    [Collection("Test collection for Intuit.Dalvevik.Quaroria.App.Tests.StartTests")]
    public class ReturnLifeCycleTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "app-" + Guid.NewGuid());
        private readonly LifeCycleUseCaseController lifeCycle = new LifeCycleUseCaseController();
        private readonly UseCases useCases;
        private readonly CommandHandler user;
        private readonly List<string> proposedNames = new List<string>();
        private string saveFolder;

        public ReturnLifeCycleTests()
        {
            string pattern = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WntaConfiguration.xml")).Root.Elements().Single(item => ((string)item.Attribute("Key")).EndsWith("DefaultFileNamePattern")).ToString();
            this.useCases = StartTests.StartProgram(this.folder, StartTests.Form1040 + pattern, this.lifeCycle);

            // As at the program's start, no return has been saved or opened yet; the user saves
            // as Jane in the folder that the Save As dialog proposes, unless the test picks one.
            typeof(TaxReturnUseCaseController).GetProperty("DefaultDirectory", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
            this.user = (sender, e) =>
            {
                var dialog = (FileDialog)typeof(CommonDialogPromptProxy).GetField("dialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sender);
                this.proposedNames.Add(dialog.FileName);
                dialog.FileName = Path.Combine(this.saveFolder ?? dialog.InitialDirectory, "Jane." + dialog.DefaultExt);
                return DialogResult.OK;
            };
            UseCaseMeditor.CommandMediator.Unsubscribe(UseCaseCommands.DialogPrompt, UseCases.Prompt);
            UseCaseMeditor.CommandMediator.Subscribe(UseCaseCommands.DialogPrompt, this.user);
        }

        public void Dispose()
        {
            UseCaseMeditor.CommandMediator.Unsubscribe(UseCaseCommands.DialogPrompt, this.user);
            UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.ShutdownApplication, this, EventArgs.Empty);
            this.lifeCycle.ShutdownCompleted();
            Directory.Delete(this.folder, true);
        }

        // A new return (as in StartTests), with the given values on the form set's form, then Save As.
        private string NewReturnSavedAs(string password, params string[] fieldsAndValues)
        {
            TaxReturnProject project = StartTests.NewReturn(this.useCases);
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
            {
                TaxDataModelService.Instance.SetFormFieldValue("F1040", fieldsAndValues[i], 0, fieldsAndValues[i + 1]);
            }

            TaxContainerAuthenticationManager.Instance.Password = password;
            Assert.True(TaxContainerPersistenceService.Instance.AddPasswordToTaxContainerReturn(project));
            Assert.Equal(true, UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.SaveTaxReturn, this, new SaveTaxReturnEventArgs { SaveAs = true }));
            return project.PersistenceName;
        }

        // Closes the return, then opens it as OpenTaxReturn does, with the password the user gives,
        // and enters it in the user's list as OpenTaxReturn does once it is open.
        private void CloseAndOpen(string path, string password)
        {
            Assert.Equal(true, ServiceMediator.CommandMediator.Publish(ServiceCommands.CloseCurrentTaxReturn, this, new CloseTaxReturnDocumentEventArgs()));
            var open = new CreateTaxReturnProjectContext(TaxDataModelService.Instance.ActiveRuntime) { PersistenceName = path };
            open.Credentials = new AuthenticationCredentialsData { Password = password };
            Assert.NotNull(TaxContainerPersistenceService.Instance.CreateTaxReturnProject(open));
            Assert.Equal("Jane Doe", TaxDataModelService.Instance.GetFormFieldValue("F1040", "Name", 0));
            TaxReturnService.Instance.AddReturn(path);
        }

        // File > Recent files, as the program's menu fills it: its entries after the hidden start.
        private List<ToolStripItem> RecentFiles()
        {
            var start = new ToolStripMenuItem { MergeIndex = 0 };
            var menu = new ToolStrip();
            menu.Items.Add(start);
            this.useCases.TaxReturn.UpdateRecentFilesMenuItem(new ToolStripMenuItemProxy(start), false);
            return menu.Items.Cast<ToolStripItem>().Skip(1).ToList();
        }

        [Fact]
        public void TheProgramShipsTheFormAndCachePathsThatNewAndOpenCheck()
        {
            // The file in the program's output, read as AnyLockedFileProblem, which New and Open
            // call first, reads it (that method also holds the alert's WPF window).
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProductConfiguration.xml"), Path.Combine(this.folder, "ProductConfiguration.xml"));
            ConfigManager.ConfigDirectory = this.folder;
            IBaseConfiguration product = ConfigManager.GetConfiguration("ProductConfiguration");
            Assert.NotEmpty(product.GetString("EngineOptions.FormPath1", string.Empty));
            Assert.NotEmpty(product.GetString("EngineOptions.CachePath", string.Empty));
        }

        [Fact]
        public void AReturnSavedAsWithAPasswordWhereProposedIsListedAndReopensWithoutTheUpgradePrompt()
        {
            string path = this.NewReturnSavedAs("s3cret");
            Assert.Equal(Path.Combine(this.folder, "Jane.tax2018"), path);
            Assert.Equal(new[] { "Jane" }, new FileListIndividualBaseViewModel().ExistingReturns.Select(r => r.DisplayName));

            this.CloseAndOpen(path, "s3cret");
            Assert.NotEqual(TaxContainerAuthenticationManager.MIN_SUPPORTED_VERSION, TaxContainerAuthenticationManager.Instance.SecurityData.Version);
        }

        [Fact]
        public void AChangedPasswordIsSavedInTheReturnsOwnFormatAndOpensIt()
        {
            string path = this.NewReturnSavedAs("s3cret");

            // ModifyCredentials after its dialog: the new password, then the save that names no format.
            TaxContainerAuthenticationManager.Instance.Password = "n3w";
            Assert.True(TaxContainerPersistenceService.Instance.AddPasswordToTaxContainerReturn(this.useCases.TaxReturn.ActiveTaxReturn));
            Assert.Equal(true, ServiceMediator.CommandMediator.Publish(ServiceCommands.SaveCurrentTaxReturn, this, new SaveTaxReturnDocumentEventArgs { SaveAs = false }));

            this.CloseAndOpen(path, "n3w");
        }

        [Fact]
        public void SavedReturnsAreTheRecentFilesUntilTakenOffTheListOrDeleted()
        {
            string inReturnsFolder = this.NewReturnSavedAs("s3cret");
            this.saveFolder = Directory.CreateDirectory(Path.Combine(this.folder, "Elsewhere")).FullName;
            string elsewhere = this.NewReturnSavedAs("s3cret");
            Func<IEnumerable<string>> listed = () => new FileListIndividualBaseViewModel().ExistingReturns.Select(r => r.FullFileName);
            Assert.Equal(new[] { elsewhere, inReturnsFolder }, listed());

            Assert.Equal(new[] { "&1 Jane", "&2 Jane" }, this.RecentFiles().Select(item => item.Text));

            // The return manager's Delete: from the list only, then with the file.
            UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DeleteTaxReturn, this, new DeleteTaxReturnEventArgs(inReturnsFolder, "F1040", false));
            Assert.Equal(new[] { elsewhere }, listed());
            Assert.True(File.Exists(inReturnsFolder));
            UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DeleteTaxReturn, this, new DeleteTaxReturnEventArgs(elsewhere, "F1040", true));
            Assert.Empty(listed());
            Assert.False(File.Exists(elsewhere));
        }

        [Fact]
        public void AReturnOpenedAgainIsFirstInTheRecentFilesAndTheReturnsList()
        {
            // A was saved an hour before B; opening A writes nothing to it.
            string a = this.NewReturnSavedAs("s3cret");
            File.SetLastWriteTime(a, DateTime.Now.AddHours(-1));
            this.saveFolder = Directory.CreateDirectory(Path.Combine(this.folder, "Elsewhere")).FullName;
            string b = this.NewReturnSavedAs("s3cret");
            Assert.Equal(new[] { b, a }, this.RecentFiles().Select(item => (string)item.Tag));

            this.CloseAndOpen(a, "s3cret");
            Assert.Equal(new[] { a, b }, this.RecentFiles().Select(item => (string)item.Tag));
            Assert.Equal(new[] { a, b }, new FileListIndividualBaseViewModel().ExistingReturns.Select(r => r.FullFileName));
        }

        [Fact]
        public void SaveAsProposesTheShippedPatternsNameWithThePayersNamesWhenTheReturnHasThem()
        {
            this.NewReturnSavedAs("s3cret");
            this.NewReturnSavedAs("s3cret", "FirstName", "Jane", "LastName", "Doe");
            Assert.Equal(new[] { "F1040", "F1040 Doe Jane" }, this.proposedNames);
        }

        [Fact]
        public void DeleteRemovesTheFileOnlyWhenAskedTo()
        {
            string path = Path.Combine(this.folder, "Jane.tax2018");
            File.WriteAllText(path, string.Empty);
            Assert.Equal(true, UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DeleteTaxReturn, this, new DeleteTaxReturnEventArgs(path, "F1040", false)));
            Assert.True(File.Exists(path));
            Assert.Equal(true, UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DeleteTaxReturn, this, new DeleteTaxReturnEventArgs(path, "F1040", true)));
            Assert.False(File.Exists(path));
        }
    }
}
