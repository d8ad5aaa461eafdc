using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.ViewModel;
using Intuit.Dalvevik.Quaroria.Service.Authentication;
using Intuit.Dalvevik.Quaroria.Service.CloudStore;
using Intuit.Dalvevik.Quaroria.Service.Import;
using Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks;
using Intuit.Dalvevik.Quaroria.Service.Interview;
using Intuit.Dalvevik.Quaroria.Service.Reporter;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.UseCase;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;
using Intuit.Dalvevik.Quaroria.UseCase.Startup;
using Intuit.Dalvevik.Quaroria.UseCase.TaxReturn;
using Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.ViewModel;
using Xunit;

namespace Intuit.Dalvevik.Quaroria.App.Tests
{
    // The prior-year transfer (the interview's step after New) and the accounting-product import
    // of the business edition's home screen, from the start as Main runs it, less the window.
    public class TransferImportTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "app-" + Guid.NewGuid());
        private readonly LifeCycleUseCaseController lifeCycle = new LifeCycleUseCaseController();
        private readonly UseCases useCases;
        private readonly List<string> alerts = new List<string>();

        public TransferImportTests()
        {
            // The form set ids are read once a process; this configuration's are read again.
            typeof(TemplateIdConfig).GetField("myTemplateIdW21099", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            this.useCases = StartTests.StartProgram(this.folder, "<Item Key='Intuit.Dalvevik.Quaroria.UseCase.HomeBase.FormsetIDEntry'><FormSetIDList><FormSetID Key='1040'>F1040</FormSetID><FormSetID Key='W21099'>W21099</FormSetID></FormSetIDList></Item>"
                + "<Item Key='Intuit.Dalvevik.Quaroria.Service.Import.UseLeadByQuickBooks'>true</Item>", this.lifeCycle);
            AlertService.Instance.RegisterAlertHandler((caption, prompt, buttons, icon, legacyError) =>
            {
                this.alerts.Add(prompt);
                return DialogResult.OK;
            });
        }

        public void Dispose()
        {
            UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.ShutdownApplication, this, EventArgs.Empty);
            this.lifeCycle.ShutdownCompleted();
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void NewWithLastYearsReturnFoundRunsTheInterviewsTransferStepWhoseDoneEndsIt()
        {
            string lastYear = Path.Combine(this.folder, "Jane 2017.taxprior");
            File.WriteAllText(lastYear, "<TaxML><Field Form='Return' Copy='0' Id='Template' Element='0'>W21099</Field><Field Form='W2' Copy='0' Id='Employer' Element='0'>Acme</Field></TaxML>");
            InterviewService interview = (InterviewService)Ioc.Resolve<IInterview>();
            var steps = new List<string>();
            bool ended = false;
            EventHandler<EasyStepViewEventArgs> shown = (sender, e) => steps.Add(e.ViewFile);
            EventHandler<EventArgs> destroyed = (sender, e) => ended = true;
            interview.ShowEasyStepView += shown;
            interview.DestroyView += destroyed;
            try
            {
                // NewTaxReturn's own steps (its method holds the template dialog, a WPF type): the
                // engine creates the return, the controller publishes its creation. The interview
                // then shows its transfer step over TransferFilesViewModel, whose screen Mono can't load.
                TaxDataModelService engine = TaxDataModelService.Instance;
                TaxReturnProject project = engine.CreateTaxReturnProject(new CreateTaxReturnProjectContext(engine.ActiveRuntime) { GroupTemplateId = "W21099" });
                engine.ActiveTaxReturnProject = project;
                typeof(TaxReturnUseCaseController).GetProperty("ActiveTaxReturn").SetValue(this.useCases.TaxReturn, project);
                var created = new TaxReturnCreatedEventArgs(project, DisplayTaxReturnMode.Interview, null, TaxReturnMode.Normal, "W21099", null);
                Exception screen = Assert.Throws<TargetInvocationException>(() => UseCaseMeditor.EventMediator.Publish(UseCaseEvents.TaxReturnProjectCreated, this, created)).InnerException;
                Assert.Equal(new[] { InterviewService.TransferStep }, steps);
                Assert.Contains("PresentationFramework", screen.Message);
                Assert.Contains("TransferFilesViewModel..ctor", screen.StackTrace);

                // The user transfers last year's W-2 return on the screen: the view model goes
                // straight on to the interview with Done, which ends the step.
                new TransferFilesViewModel(ViewExecutionContext.Runtime).PerformAutoTransfer(lastYear, new AuthenticationCredentialsData());
                Assert.Equal("Acme", engine.GetFormFieldValue("W2", "Employer", 0));
                Assert.True(ended);
                Assert.Empty(this.alerts);
            }
            finally
            {
                interview.ShowEasyStepView -= shown;
                interview.DestroyView -= destroyed;
            }
        }

        [Fact]
        public void TheAccountingProductLedStartAsksTheImportServicesConnectorAndTellsItIsNotInstalled()
        {
            // The business return manager's Start (its view model is internal to the use cases),
            // as the configuration asks, leads a new user to the accounting-product-led start.
            var manager = (TaxReturnManagerBaseViewModel)Activator.CreateInstance(typeof(DoYouWantToImportBizInfoViewModel).Assembly.GetType(typeof(DoYouWantToImportBizInfoViewModel).Namespace + ".TaxReturnManagerSmallBizViewModel"), true);
            var views = new List<TRMView>();
            manager.ActivateTRMViewEvent += (sender, e) => views.Add(e.NewView);
            manager.StartNewReturnCommand.Execute(null);
            Assert.Equal(TRMView.ConfirmNewUser, Assert.Single(views));

            // As the home screen's StartLeadByQB view does: the session's connector is kept on
            // the import service; then the user answers yes to importing the business's details.
            IImportService import = Ioc.Resolve<IImportService>();
            import.QBConnector = QBConnectorFactory.CreateConnector(ConnectorType.QBSDKConnector);
            var ask = new DoYouWantToImportBizInfoViewModel { ImportBizInfo = true };
            ask.ContinueCommand.Execute(null);

            Assert.Contains("installed", Assert.Single(this.alerts));
            Assert.False(ask.ImportBizInfo);
        }

        [Fact]
        public void YesToDoYouUseLeadsToTheCompanyFileQuestion()
        {
            // The start's connector is not installed, so the home screen asks "do you use"; the
            // user picks its Yes (bound to BusinessUsedQB) and continues to the question whose Yes
            // asks the connector (the test above).
            Ioc.Resolve<IImportService>().QBConnector = QBConnectorFactory.CreateConnector(ConnectorType.QBSDKConnector);
            var views = new List<TRMView>();
            var use = new DoYouUseQBViewModel { BusinessUsedQB = true };
            use.ActivateTRMViewEvent += (sender, e) => views.Add(e.NewView);
            use.ContinueCommand.Execute(null);
            Assert.Equal(TRMView.ImportBizInfo, Assert.Single(views));
        }
    }
}
