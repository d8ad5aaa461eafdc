namespace Intuit.Dalvevik.Quaroria.App
{
    using System;
    using System.Collections.Generic;
    using Intuit.Dalvevik.Map;
    using Intuit.Dalvevik.Map.Factory;
    using Intuit.Dalvevik.Map.UI;
    using Intuit.Dalvevik.Quaroria.Service.Entitlement;
    using Intuit.Dalvevik.Quaroria.Service.Filing;
    using Intuit.Dalvevik.Quaroria.Service.Forms;
    using Intuit.Dalvevik.Quaroria.Service.Help;
    using Intuit.Dalvevik.Quaroria.Service.Import;
    using Intuit.Dalvevik.Quaroria.Service.Interview;
    using Intuit.Dalvevik.Quaroria.Service.Reporter;
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
    using Intuit.Dalvevik.Quaroria.UseCase;
    using Intuit.Dalvevik.Quaroria.UseCase.Help;
    using Intuit.Dalvevik.Quaroria.UseCase.TaxReturn;

    /// <summary>
    /// The use cases as the program starts them, without a WPF type: the services that the
    /// controllers resolve, the answers to the prompts that they publish, the controllers of the
    /// return's life cycle and of feedback, and the root of the shutdown tree. The window adds the
    /// controllers of its views (home, forms, help).
    /// </summary>
    public class UseCases : IShutdownAware
    {
        private readonly List<IDisposable> controllers = new List<IDisposable>();

        public UseCases()
        {
            this.TaxReturn = new TaxReturnUseCaseController();
            this.Feedback = new FeedbackUseCaseController();
            this.Add(this.TaxReturn);
        }

        public TaxReturnUseCaseController TaxReturn { get; private set; }

        public FeedbackUseCaseController Feedback { get; private set; }

        /// <summary>
        /// Registers the engine's services and the presenters; a dialog is shown by its own
        /// Prompt, an alert by the alert service, which answers in the alert's Result, and help by
        /// the help display.
        /// </summary>
        public static void RegisterServices()
        {
            TaxDataModelService engine = TaxDataModelService.Instance;
            Ioc.Register<ITaxDataModelService>(engine);
            Ioc.Register<ITaxDocument>(engine);
            Ioc.Register<ITransferReturnService>(engine);
            Ioc.Register<IForms>(engine);
            Ioc.Register<IPDFAttachments>(engine);
            Ioc.Register<ITaxReturnService>(TaxReturnService.Instance);
            Ioc.Register<IEntitlementService>(EntitlementService.Instance);
            Ioc.Register<IEntitlementPurchase>(EntitlementService.Instance);
            Ioc.Register<IInterview>(InterviewService.Instance);
            Ioc.Register<IImportService>(new ImportService(new ImportInterop()));
            UseCaseMeditor.CommandMediator.Subscribe(UseCaseCommands.DialogPrompt, Prompt);
            UseCaseMeditor.CommandMediator.Subscribe(UseCaseCommands.AlertPrompt, Alert);
            HelpDisplay.Start();
        }

        /// <summary>Shows the dialog that is published; its answer is the result.</summary>
        public static object Prompt(object sender, EventArgs e)
        {
            return ((IDialogPrompt)sender).Prompt();
        }

        private static object Alert(object sender, EventArgs e)
        {
            Ioc.Resolve<IAlertService>().Show(e);
            return e;
        }

        /// <summary>Adds a controller that shuts down with the program, before those added earlier.</summary>
        public void Add(IDisposable controller)
        {
            this.controllers.Add(controller);
        }

        /// <summary>Closes the open return, once the user has answered whether to save it.</summary>
        public bool CanShutdown()
        {
            return UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.RequestExit, this, EventArgs.Empty) == null;
        }

        public void Shutdown()
        {
            for (int i = this.controllers.Count - 1; i >= 0; i--)
            {
                this.controllers[i].Dispose();
            }

            this.controllers.Clear();
            Logger.Instance().Info("UseCases.Shutdown - done");
        }
    }
}
