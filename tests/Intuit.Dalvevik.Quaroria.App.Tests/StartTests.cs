using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.UI.WinForm;
using Intuit.Dalvevik.Quaroria.Kernel;
using Intuit.Dalvevik.Quaroria.Service.Authentication;
using Intuit.Dalvevik.Quaroria.Service.CloudStore;
using Intuit.Dalvevik.Quaroria.Service.Reporter;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.Service.TaxPersistence;
using Intuit.Dalvevik.Quaroria.UseCase;
using Intuit.Dalvevik.Quaroria.UseCase.Help;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
using Intuit.Dalvevik.Quaroria.UseCase.Startup;
using Xunit;

namespace Intuit.Dalvevik.Quaroria.App.Tests
{
    // The program's start as Main runs it, less the window, and the jobs of part 013 that run
    // from its use-case controllers without loading a WPF type.
    public class StartTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "app-" + Guid.NewGuid());
        private readonly LifeCycleUseCaseController lifeCycle = new LifeCycleUseCaseController();
        private readonly UseCases useCases;
        private readonly Queue<DialogResult> answers = new Queue<DialogResult>();
        private readonly List<string> alerts = new List<string>();
        private readonly Queue<string> files = new Queue<string>();
        private readonly CommandHandler user;

        public StartTests()
        {
            this.useCases = StartProgram(this.folder, Form1040, this.lifeCycle);
            AlertService.Instance.RegisterAlertHandler((caption, prompt, buttons, icon, legacyError) =>
            {
                this.alerts.Add(prompt);
                return this.answers.Dequeue();
            });
            this.user = (sender, e) =>
            {
                var dialog = (FileDialog)typeof(CommonDialogPromptProxy).GetField("dialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sender);
                dialog.FileName = this.files.Dequeue();
                return DialogResult.OK;
            };
            UseCaseMeditor.CommandMediator.Unsubscribe(UseCaseCommands.DialogPrompt, UseCases.Prompt);
            UseCaseMeditor.CommandMediator.Subscribe(UseCaseCommands.DialogPrompt, this.user);
        }

        /// <summary>The form set of the personal edition, as the program's WntaConfiguration names it.</summary>
        internal const string Form1040 = "<Item Key='Intuit.Dalvevik.Quaroria.UseCase.HomeBase.FormsetIDEntry'><FormSetIDList><FormSetID Key='1040'>F1040</FormSetID></FormSetIDList></Item>";

        /// <summary>
        /// The start over a configuration folder of the test's own (its returns folder and the
        /// given items): PerformStartup takes the splash window, a WPF type that Mono can't load,
        /// so what it registers for these jobs is registered here as it does, then its
        /// initializeMain runs.
        /// </summary>
        internal static UseCases StartProgram(string folder, string configuration, LifeCycleUseCaseController lifeCycle)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "WntaConfiguration.xml"), "<Configuration><Item Key='Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxReturnService.ReturnsFolder'>"
                + folder + "</Item>" + configuration + "</Configuration>");
            ConfigManager.ConfigDirectory = folder;
            UseCases.RegisterServices();
            Ioc.Register<IAlertService>(() => AlertService.Instance);
            Ioc.Register<IAuthentication>(new AuthenticationImpl());
            Ioc.Register<ICloudStoreService>(new CloudStoreService());
            var useCases = new UseCases();
            lifeCycle.InitializeShutdownManager(useCases);
            useCases.TaxReturn.StartRuntimeCreation();

            // The engine's runtime is made in the background (once the window is loaded); its
            // completion restores the default alert handler, after which the user (the test)
            // answers the alerts and file dialogs.
            for (int i = 0; i < 100 && TaxDataModelService.Instance.ActiveRuntime == null; i++)
            {
                Thread.Sleep(50);
            }
            Thread.Sleep(500);
            return useCases;
        }

        public void Dispose()
        {
            UseCaseMeditor.CommandMediator.Unsubscribe(UseCaseCommands.DialogPrompt, this.user);
            UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.ShutdownApplication, this, EventArgs.Empty);
            this.lifeCycle.ShutdownCompleted();
            Directory.Delete(this.folder, true);
        }

        private object Publish(string command, EventArgs args)
        {
            return UseCaseMeditor.CommandMediator.Publish(command, this, args);
        }

        // NewTaxReturn's own steps (its method also holds the template dialog, a WPF type, so Mono
        // can't compile it): the engine creates the return, which becomes the active one.
        internal static TaxReturnProject NewReturn(UseCases useCases)
        {
            TaxDataModelService engine = TaxDataModelService.Instance;
            TaxReturnProject project = engine.CreateTaxReturnProject(new CreateTaxReturnProjectContext(engine.ActiveRuntime) { GroupTemplateId = "F1040" });
            engine.ActiveTaxReturnProject = project;
            typeof(UseCase.TaxReturn.TaxReturnUseCaseController).GetProperty("ActiveTaxReturn").SetValue(useCases.TaxReturn, project);
            TaxContainerPersistenceService.Instance.InitializeTaxContainerPersistence();
            engine.SetFormFieldValue("F1040", "Name", 0, "Jane Doe");
            return project;
        }

        [Fact]
        public void AReturnIsSavedAsWithAPasswordSavedClosedOpenedOnlyWithItAndDeleted()
        {
            TaxReturnProject project = NewReturn(this.useCases);
            var saved = new List<string>();
            this.useCases.TaxReturn.TaxReturnSaved += (sender, e) => saved.Add(e.TaxReturn.PersistenceName);

            // The password dialog's answer, then Save As to the name the user picks.
            TaxContainerAuthenticationManager.Instance.Password = "s3cret";
            Assert.True(TaxContainerPersistenceService.Instance.AddPasswordToTaxContainerReturn(project));
            string path = Path.Combine(this.folder, "Jane.tax2018");
            this.files.Enqueue(path);
            Assert.Equal(true, this.Publish(UseCaseCommands.SaveTaxReturn, new SaveTaxReturnEventArgs { SaveAs = true }));
            Assert.Equal(AuthenticationResultCode.CredentialsRequired, FileProtectionService.Instance.Authenticate(path, null));
            Assert.False(this.useCases.TaxReturn.IsTaxReturnDirty());
            var manager = new FileListIndividualBaseViewModel();
            Assert.Equal(new[] { "Jane" }, manager.ExistingReturns.Select(r => r.DisplayName));
            Assert.Equal(FileListViewModel.BlankImagePath, manager.ExistingReturns[0].IconPath);

            // Save writes to the same file without asking.
            TaxDataModelService.Instance.SetFormFieldValue("F1040", "Name", 0, "Jane Roe");
            Assert.True(this.useCases.TaxReturn.IsTaxReturnDirty());
            Assert.Equal(true, this.Publish(UseCaseCommands.SaveTaxReturn, new SaveTaxReturnEventArgs()));
            Assert.Equal(new[] { path, path }, saved);

            // Close: nothing left to save, so no prompt; the password is forgotten.
            bool closed = false;
            this.useCases.TaxReturn.TaxReturnClosed += (sender, e) => closed = true;
            Assert.Equal(true, ServiceMediator.CommandMediator.Publish(ServiceCommands.CloseCurrentTaxReturn, this, new CloseTaxReturnDocumentEventArgs()));
            Assert.True(closed);
            Assert.Empty(this.alerts);
            Assert.Null(this.useCases.TaxReturn.ActiveTaxReturn);
            Assert.Null(TaxContainerAuthenticationManager.Instance.Password);

            // Open, as OpenTaxReturn asks the container service, with the password the user gives
            // when asked: a wrong one is refused (and the user asked again).
            var open = new CreateTaxReturnProjectContext(TaxDataModelService.Instance.ActiveRuntime) { PersistenceName = path };
            open.Credentials = new AuthenticationCredentialsData { Password = "wrong" };
            Assert.Throws<AuthenticationServiceOperationException>(() => TaxContainerPersistenceService.Instance.CreateTaxReturnProject(open));
            open.Credentials = new AuthenticationCredentialsData { Password = "s3cret" };
            Assert.NotNull(TaxContainerPersistenceService.Instance.CreateTaxReturnProject(open));
            Assert.Equal("Jane Roe", TaxDataModelService.Instance.GetFormFieldValue("F1040", "Name", 0));

            bool deleted = false;
            this.useCases.TaxReturn.TaxReturnDeleted += (sender, e) => deleted = true;
            Assert.Equal(true, this.Publish(UseCaseCommands.DeleteTaxReturn, new DeleteTaxReturnEventArgs(path, "F1040", true)));
            Assert.True(deleted);
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void ShutdownIsVetoedWhileTheUserCancelsSavingTheReturnThenCompletes()
        {
            NewReturn(this.useCases);

            this.answers.Enqueue(DialogResult.Cancel);
            var request = new CancelEventArgs();
            this.Publish(UseCaseCommands.RequestShutdown, request);
            Assert.True(request.Cancel);
            Assert.NotNull(this.useCases.TaxReturn.ActiveTaxReturn);

            this.answers.Enqueue(DialogResult.No);
            request = new CancelEventArgs();
            this.Publish(UseCaseCommands.RequestShutdown, request);
            Assert.False(request.Cancel);
            Assert.Null(this.useCases.TaxReturn.ActiveTaxReturn);
            Assert.Equal(2, this.alerts.Count);

            // The tree shuts down once: the controllers no longer take commands, and no later
            // request is vetoed.
            this.Publish(UseCaseCommands.ShutdownApplication, EventArgs.Empty);
            Assert.Null(this.Publish(UseCaseCommands.SaveTaxReturn, new SaveTaxReturnEventArgs()));
            request = new CancelEventArgs { Cancel = true };
            this.Publish(UseCaseCommands.RequestShutdown, request);
            Assert.False(request.Cancel);
        }

        [Fact]
        public void LastYearsReturnIsOfferedAndTransferredIntoTheNewReturn()
        {
            string lastYear = Path.Combine(this.folder, "Jane 2017.taxprior");
            File.WriteAllText(lastYear, "<TaxML><Field Form='F1040' Copy='0' Id='Occupation' Element='0'>Teacher</Field></TaxML>");
            NewReturn(this.useCases);

            // As the transfer screen does: the presenter offers last year's returns, then
            // transfers the chosen one through the transfer service that the start registered.
            Assert.Equal(new[] { "Jane 2017" }, new TaxReturnPresenter().TransferableReturns.Select(r => r.DisplayName));
            var context = new TransferTaxReturnProjectContext(TaxDataModelService.Instance.ActiveTaxReturnProject) { FileNameToTransfer = lastYear, TransferYearOverYear = true };
            Assert.True(TaxReturnPresenter.TransferReturn(context));
            Assert.Equal("Teacher", TaxDataModelService.Instance.GetFormFieldValue("F1040", "Occupation", 0));
            Assert.Equal("Jane Doe", TaxDataModelService.Instance.GetFormFieldValue("F1040", "Name", 0));
        }

        [Fact]
        public void TheAboutBoxsMetricsSwitchDecidesWhetherOpeningAReturnReportsTheCustomerType()
        {
            var about = new AboutViewModel();
            about.ToggleMetricsSendingSwitch = false;
            this.useCases.TaxReturn.SendCustomerTypeMetrics();
            Assert.True(this.useCases.TaxReturn.IsIdentifyCustomerTypePending);

            about.ToggleMetricsSendingSwitch = true;
            this.useCases.TaxReturn.SendCustomerTypeMetrics();
            Assert.False(this.useCases.TaxReturn.IsIdentifyCustomerTypePending);
        }

        [Fact]
        public void TheReturnManagersHelpReachesTheHelpDisplayWithItsTopic()
        {
            this.answers.Enqueue(DialogResult.OK);
            new FileListIndividualBaseViewModel().HelpCommand.Execute("faqstr16");
            Assert.Contains("faqstr16", Assert.Single(this.alerts));
        }
    }
}
