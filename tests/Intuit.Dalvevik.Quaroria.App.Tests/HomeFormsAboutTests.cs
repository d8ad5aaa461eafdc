using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Quaroria.Service.Forms.Forms.ViewModel;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.UseCase;
using Intuit.Dalvevik.Quaroria.UseCase.Help;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
using Intuit.Dalvevik.Quaroria.UseCase.Startup.ViewModel;
using Xunit;

// The configuration folder, the registered services and the mediators are the program's globals.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Intuit.Dalvevik.Quaroria.App.Tests
{
    // The return manager's list, forms mode's form copies, About and the licence, as far as they
    // run without a WPF type, with the files that the program ships beside it.
    public class HomeFormsAboutTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "app-" + Guid.NewGuid());
        private readonly UseCases useCases;

        public HomeFormsAboutTests()
        {
            Directory.CreateDirectory(this.folder);
            File.WriteAllText(Path.Combine(this.folder, "WntaConfiguration.xml"), "<Configuration><Item Key='Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxReturnService.ReturnsFolder'>"
                + this.folder + "</Item></Configuration>");
            ConfigManager.ConfigDirectory = this.folder;
            UseCases.RegisterServices();
            this.useCases = new UseCases();
        }

        public void Dispose()
        {
            this.useCases.Shutdown();
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void ContinueWaitsForAReturnAndDeleteRereadsTheSameViewModelsList()
        {
            string path = Path.Combine(this.folder, "Jane.tax2018");
            File.WriteAllText(path, "<TaxML />");
            TaxReturnService.Instance.AddReturn(path);
            var manager = new FileListIndividualBaseViewModel();
            var changed = new List<string>();
            manager.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            Assert.False(manager.ContinueReturnCommand.CanExecute(null));

            // Selecting a return tells the view that Continue can run now.
            manager.SelectedReturn = Assert.Single(manager.ExistingReturns);
            Assert.Equal(new[] { "ContinueReturnCommand" }, changed);
            Assert.True(manager.ContinueReturnCommand.CanExecute(null));

            // Delete, as the list's button does once the user confirms the file's deletion.
            Assert.Equal(true, UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DeleteTaxReturn, this, new DeleteTaxReturnEventArgs(path, null, true)));
            manager.RefreshExistingReturns();
            Assert.Empty(manager.ExistingReturns);
            Assert.Null(manager.SelectedReturn);
            Assert.False(manager.ContinueReturnCommand.CanExecute(null));
        }

        [Fact]
        public void OpenFormGivesACopyOfTheFormSetsFormThatRemoveFormTakesAway()
        {
            ITaxDataModelService engine = Ioc.Resolve<ITaxDataModelService>();
            TaxReturnProject project = engine.CreateTaxReturnProject(new CreateTaxReturnProjectContext(engine.CreateRuntime(new CreateRuntimeContext(true))) { GroupTemplateId = "F1040" });
            var primary = new EnumerateContainerCopiesContext(project) { Primary = true };
            Func<EnumerateContainerCopiesContext, IEnumerable<string>> copies = context => engine.EnumerateContainerCopies(context).SelectMany(list => list.Containers).Select(copy => copy.Address);

            // Forms > Open form...: forms mode finds no copy of the form set's form and asks for one.
            Assert.Empty(copies(primary));
            Assert.Equal("F1040:0", engine.CreateContainerCopy(new CreateContainerCopyContext(project)).Copy.Address);
            Assert.Equal(new[] { "F1040:0" }, copies(primary));
            Assert.Equal("F1040:1", engine.CreateContainerCopy(new CreateContainerCopyContext(project) { ContainerTemplateId = "F1040" }).Copy.Address);

            // Remove form: the copy goes, and forms mode is told to close it.
            var removed = new List<string>();
            engine.ContainerCopyRemoved += (sender, e) => removed.Add(e.Copy.Address);
            Assert.True(engine.RemoveContainerCopy(new RemoveContainerCopyContext(project) { ContainerFormAddress = "F1040:0" }));
            Assert.Equal(new[] { "F1040:0" }, removed);
            Assert.Equal(new[] { "F1040:1" }, copies(new EnumerateContainerCopiesContext(project)));
        }

        [Fact]
        public void OpenFormListsTheFormSetsFormsAndOpenAnyFormTheReturnsCopies()
        {
            ITaxDataModelService engine = Ioc.Resolve<ITaxDataModelService>();
            TaxReturnProject project = engine.CreateTaxReturnProject(new CreateTaxReturnProjectContext(engine.CreateRuntime(new CreateRuntimeContext(true))) { GroupTemplateId = "F1040" });

            // The add-form and open-any-form windows' list; forms mode's ShowForm opens the chosen
            // copy, or makes or finds a copy of the chosen form.
            var list = new FormListViewModel();
            var opened = new List<string>();
            list.ShowForm += (sender, e) => opened.Add(e.FormCopyAddress ?? engine.CreateContainerCopy(new CreateContainerCopyContext(project) { ContainerTemplateId = e.FormTemplateAddress }).Copy.Address);

            Assert.Equal(new[] { "F1040", "W2" }, list.Forms.Select(form => form.ShortName));
            list.ChooseForm("W2");
            list.Choose(Assert.Single(list.Copies).Address);
            Assert.Equal(new[] { "W2:0", "W2:0" }, opened);
        }

        [Fact]
        public void AboutShowsTheShippedVersionLicenceAndPrivacyTexts()
        {
            var about = new AboutViewModel();
            Assert.StartsWith("Version ", about.CopyrightText);
            Assert.Contains("LICENSE AGREEMENT", File.ReadAllText(about.LicenseFilePath));
            Assert.Contains("PRIVACY", File.ReadAllText(about.PrivacyFilePath));
        }

        [Fact]
        public void TheShippedLicenceIsShownUntilItIsAccepted()
        {
            var licence = new LicenseViewModel();
            Assert.StartsWith("LICENSE AGREEMENT", licence.LicenseText);
            Assert.True(LicenseViewModel.IsShowLicense());
            licence.Accept();
            Assert.False(LicenseViewModel.IsShowLicense());
        }
    }
}
