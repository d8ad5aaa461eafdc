/*
 * Hosts a home-base control inside a panel given by the caller and swaps the screen it shows
 * according to a current view value, keeping a stack of earlier views so a screen can step back.
 * Start tears down any earlier hosting, adds the control, then shows either a registration screen
 * or the normal view. After that, view-model events drive the handlers, which change the current
 * view and rebuild the content. Content is read and written through the home-base control's view
 * model, and each write also updates the community tags. Start must run before any view is
 * activated, since ViewContent reads the hosted control; Dispose drops the command subscription
 * made in the constructor.
 */
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Base.Config;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.UI;
using Intuit.Dalvevik.Map.Utilities;
using Intuit.Dalvevik.Map.ViewModel;
using Intuit.Dalvevik.Quaroria.Kernel.Config;
using Intuit.Dalvevik.Quaroria.Service;
using Intuit.Dalvevik.Quaroria.Service.Community;
using Intuit.Dalvevik.Quaroria.Service.Help;
using Intuit.Dalvevik.Quaroria.Service.Import;
using Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks;
using Intuit.Dalvevik.Quaroria.Service.Interview.Interview.WPF.SideBar;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.Personal;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.SmallBiz;
using Intuit.Dalvevik.Quaroria.UseCase.TaxReturn;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase {
  /// <summary>
  /// Handler for HomeBase UseCase
  /// </summary>
  public class HomeBaseUseCaseController : IDisposable, ICommandTarget {
    /// <summary>
    /// Mediator keys for commands and events; each must match, character for character, the string
    /// used by whoever publishes or subscribes on the other side.
    /// </summary>
    private const string BeginLBQFlowCommand = "Intuit.Dalvevik.Quaroria.UseCase.Commands.BeginLBQFlow";
    private const string MetricsEventKey = "Intuit.Dalvevik.Map.MetricsEvent";
    private const string ProgressEventKey = "Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.Progress";
    private const string MoreAboutThisScreenCommand = "Intuit.Dalvevik.Map.Mediator.Commands.MoreAboutThisScreen";

    /// <summary>
    /// Panel passed to Start; it is null before Start and after Stop, and Stop uses that to decide
    /// whether there is anything to tear down.
    /// </summary>
    private Panel myWorkspace;
    HomeBaseUserControl myHomeBaseUC;

    internal HomeBaseUserControl HomeBaseUserControl {
      get { return myHomeBaseUC; }
    }
    /// <summary>
    /// ActivateTRMView reads this to choose the control, so callers set it before calling that
    /// method.
    /// </summary>
    public TRMView myCurrentView;

    /// <summary>
    /// Back stack of views: every change except PopToPreviousView pushes the old view, and the
    /// stack is cleared whenever Normal becomes current, so stepping back never goes past Normal.
    /// </summary>
    internal Stack<TRMView> myPreviousViews = new Stack<TRMView>();
    /// <summary>
    /// Semicolon-terminated list of the views activated since the last Stop; for example Normal,
    /// then StartLeadByQB, then ConfirmEntityType gives "Normal;StartLeadByQB;ConfirmEntityType;".
    /// </summary>
    StringBuilder myScreensVisited;

    #region Constructors
    /// <summary>
    /// Subscribes BeginLBQFlow to the command mediator; the subscription lasts until Dispose(true)
    /// removes it.
    /// </summary>
    public HomeBaseUseCaseController() {
      // Set the Resources culture to that of this thread, which enables the
      // Resources object determines which resources (ex: Resources.fr-FR.resx)
      // to actually use
      Properties.Resources.Culture = Thread.CurrentThread.CurrentCulture;

      UseCaseMeditor.CommandMediator.Subscribe(BeginLBQFlowCommand, BeginLBQFlow);

      myScreensVisited = new StringBuilder();
    }

    /// <summary>
    /// On the normal view it runs the start-new-return command of the shown view model; from any
    /// other view it only switches back to Normal through the same handler that view models use,
    /// which empties the back stack. It always returns null.
    /// </summary>
    private object BeginLBQFlow(object sender, EventArgs args) {
      if (myCurrentView == TRMView.Normal) {
        TaxReturnManagerBaseViewModel vm = ViewContent.DataContext as TaxReturnManagerBaseViewModel;
        if (vm != null) {
          vm.StartNewReturnCommand.Execute(null);
        }
      }
      else {
        vm_ActivateTRMView(sender, new ActivateTRMViewEventArgs(TRMView.Normal));
      }
      return null;
    }


    #endregion Constructors

    #region public methods
    /// <summary>
    /// Stop runs before the null check, so even a call with a null panel detaches the previously
    /// hosted control. Registration is shown only when the config flag is true (false if absent)
    /// and this controller has not shown it yet; otherwise the view is reset to Normal with an
    /// empty back stack.
    /// </summary>
    public void Start(Panel workspace) {
      Stop();

      if (workspace == null) {
        throw new ArgumentNullException("workspace");
      }

      myWorkspace = workspace;
      myWorkspace.Children.Clear();

      myHomeBaseUC = new HomeBaseUserControl();
      myWorkspace.Children.Add(myHomeBaseUC);

      bool showRegistration = ConfigManager.GetConfiguration(ConfigConst.WntaConfiguration)
          .GetBoolean("Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Registration.ShowRegistration",
          false);

      if (showRegistration && !ShownRegistrationThisSession) {
        myCurrentView = TRMView.Registration;
        ActivateRegistrationView();
      }
      else {
        myCurrentView = TRMView.Normal;
        myPreviousViews.Clear();
        ActivateTRMView();
      }
    }

    /// <summary>
    /// Does nothing unless Start has run; the side bar found by the name "sideBar" is cleaned up
    /// before the control leaves the panel. The current view and back stack are left as they are,
    /// since Start sets both.
    /// </summary>
    public void Stop() {
      if (myWorkspace != null) {
        if (myHomeBaseUC != null) {
          SideBarUC sideBarUC = myHomeBaseUC.FindName("sideBar") as SideBarUC;
          if (sideBarUC != null) {
            UseCaseControllerUtility.CleanUpSideBarUserControl(sideBarUC);
          }
        }

        myWorkspace.Children.Remove(myHomeBaseUC);
        myHomeBaseUC = null;
        myWorkspace = null;
        myScreensVisited.Clear();
      }
    }
    #endregion public methods

    #region methods for content swapping
    /// <summary>
    /// Builds the control for myCurrentView and makes it the content. Normal and GroupSelect are
    /// built from configuration keys and the rest are constructed directly; a config failure, a
    /// view with no case, or a StartLeadByQB run that gets no connector leaves the control null and
    /// falls through to a fixed fallback.
    /// </summary>
    private void ActivateTRMView() {

      myScreensVisited.Append(myCurrentView.ToString()).Append(";");
      UserControl newUserControl = null;
      try {
        switch (myCurrentView) {
          case TRMView.Normal:
            // The "as" cast yields null when the configured object is not a UserControl, and the
            // fallback below then supplies the personal manager control.
            newUserControl = DeclaredBuilder.ObjectFromConfig(ConfigConst.WntaConfiguration,
                "Intuit.Dalvevik.Quaroria.UseCase.HomeBase.TaxReturnManagerXamlKey")
                as UserControl;
            break;
          case TRMView.Amend:
            newUserControl = new AmendUserControl();
            break;
          case TRMView.Extend:
            newUserControl = new ExtendUserControl();
            break;
          case TRMView.GroupSelect:
            newUserControl = DeclaredBuilder.ObjectFromConfig(ConfigConst.WntaConfiguration,
                "Intuit.Dalvevik.Quaroria.UseCase.HomeBase.GroupSelectionXamlKey")
                as UserControl;
            break;
          case TRMView.ScheduleC:
            newUserControl = new ScheduleCUserControl();
            break;
          case TRMView.GuideMe:
            newUserControl = new GuideMeUserControl();
            break;
          case TRMView.PrepareW21099:
            newUserControl = new W21099UserControl();
            break;
          case TRMView.ConfirmNewUser:
            newUserControl = new ConfirmSmallBizNewUserUC();
            break;
          case TRMView.TransferOnePYFileFound:
          case TRMView.TransferManyPYFilesFound:
            newUserControl = new SelectTransferFileUserControl();
            break;
          case TRMView.TransferNoPYFileFound:
            newUserControl = new NoTransferFileBizUserControl();
            break;
          case TRMView.StartLeadByQB:
            // A connector is kept on the import service so one instance is reused across calls; a
            // new one is created only when the service holds none, and is stored back on the
            // service.
            IImportService importSvc = Ioc.TryResolve<IImportService>();
            IQBConnector qbConnector = null;

            // LBQ: We want to use a singleton QBConnector within the same session.
            // We store that singleton value on the ImportService.
            if (importSvc != null) {
              if (importSvc.QBConnector != null) {
                qbConnector = importSvc.QBConnector;
              }
              else {
                qbConnector = QBConnectorFactory.CreateConnector(ConnectorType.QBSDKConnector);
              }
              importSvc.QBConnector = qbConnector;
            }

            // With no import service there is no connector, so no metric is published and this
            // view falls back to the personal manager control.
            if (qbConnector != null) {
              // Publish a metric appending info about the number of QB files found
              MetricsAggregatorEventArgs agg = null;
              IDictionary<string, string> details = new Dictionary<string, string>();
              // The connection status picks the screen: success shows the import prompt and
              // records the number of companies found, while any other status shows the other
              // prompt and records the status name.
              QBConnectStatus status = qbConnector.CanConnect();
              if (status == QBConnectStatus.Success) {
                newUserControl = new DoYouWantToImportBizInfoUserControl();
                details["NumQBFilesFound"] = qbConnector.GetCompanies().Count.ToString();
                agg = new MetricsAggregatorEventArgs("LBQ.QBInstalled", details);
              }
              else {
                newUserControl = new DoYouUseQBUserControl();
                details["Error"] = status.ToString();
                agg = new MetricsAggregatorEventArgs("LBQ.CouldNotConnectToQB", details);
              }
              UseCaseMeditor.EventMediator.Publish(MetricsEventKey, null, agg);
            }
            break;

          case TRMView.ImportBizInfo:
            newUserControl = new DoYouWantToImportBizInfoUserControl();
            break;

          case TRMView.NoQBFileFound:
            newUserControl = new NoQBFileFoundUserControl();
            break;

          case TRMView.OneQBFileFound:
          case TRMView.ManyQBFilesFound:
            newUserControl = new SelectQBFileUserControl();
            break;
          case TRMView.ConfirmEntityType:
            // The visited list already ends with this view, because it was appended before the
            // switch.
            IImportService importService = Ioc.TryResolve<IImportService>();
            if (importService != null) {
              importService.LeadByQBContext.ScreensVisited = myScreensVisited.ToString();
            }
            newUserControl = new ConfirmEntityTypeUserControl();
            break;
        }
      }
      catch (ConfigModuleException conEx) {
        // Only these two exception types are handled; any other exception leaves this method
        // before the content is replaced.
        Logger.Instance().Error("Failed to Hydrate TRM User Control; reverting to Individual TaxReturnManagerUserControl Screen");
        Logger.Instance().Error(conEx);
      }
      catch (DeclaredObjectModelException declaredObjEx) {
        Logger.Instance().Error("Failed to Hydrate TRM Control; reverting to Individual TaxReturnManagerUserControl Screen");
        Logger.Instance().Error(declaredObjEx);
      }

      if (newUserControl == null) {
        // GroupSelect gets its own fixed control, and every other view falls back to the personal
        // manager control.
        if (myCurrentView == TRMView.GroupSelect) {
          newUserControl = new GroupSelectionUserControl();
        }
        else {
          newUserControl = new Wpf.Personal.TaxReturnManagerUserControl();
        }
      }
      // The subscription lasts until the view model raises its first event with itself as sender,
      // because the handler then unsubscribes it.
      TaxReturnManagerBaseViewModel viewModel = newUserControl.DataContext as TaxReturnManagerBaseViewModel;
      if (viewModel != null) {
        viewModel.ActivateTRMViewEvent += new EventHandler<ActivateTRMViewEventArgs>(vm_ActivateTRMView);
      }

      // Called while ViewContent still holds the outgoing control, since the new one is assigned
      // on the next line.
      WpfHelpers.DelayedResetScrollPosition(ViewContent, 0, 0);

      ViewContent = newUserControl;
    }

    /// <summary>
    /// Uses the same configure-or-fallback pattern, then listens for RegistrationDone. It neither
    /// appends to the visited list nor touches the back stack.
    /// </summary>
    private void ActivateRegistrationView() {

      UserControl newUserControl = null;
      try {
        newUserControl = DeclaredBuilder.ObjectFromConfig(ConfigConst.WntaConfiguration,
            "Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Registration.ViewXaml")
            as UserControl;
      }
      catch (ConfigModuleException conEx) {
        Logger.Instance().Error("Failed to Hydrate Registration User Control; reverting to Individual RegistrationIndividualUserControl Screen");
        Logger.Instance().Error(conEx);

      }
      catch (DeclaredObjectModelException declaredObjEx) {
        Logger.Instance().Error("Failed to Hydrate Registration User Control; reverting to Individual RegistrationIndividualUserControl Screen");
        Logger.Instance().Error(declaredObjEx);
      }

      if (newUserControl == null) {
        newUserControl = new RegistrationIndividualUserControl();
      }
      // Set even when the fallback control is used, so a later Start on this controller goes
      // straight to the normal view.
      ShownRegistrationThisSession = true;
      RegistrationBaseViewModel viewModel = newUserControl.DataContext as RegistrationBaseViewModel;
      if (viewModel != null) {
        viewModel.RegistrationDone += new EventHandler(vm_RegistrationDone);
      }

      ViewContent = newUserControl;
      Logger.Instance().Trace("ActivateRegistrationView() -- done");
    }

    internal bool ShownRegistrationThisSession { get; set; }

    #endregion methods for content swapping

    #region methods for content swapping: handling events

    /// <summary>
    /// Null arguments are logged and ignored. Example: from Normal, Amend pushes Normal; Extend
    /// pushes Amend; a pop returns to Amend with [Normal] left; a second pop returns to Normal and
    /// clears the stack. A pop on an empty stack yields Normal.
    /// </summary>
    internal void vm_ActivateTRMView(object sender, ActivateTRMViewEventArgs e) {
      if (e == null) {
        Logger.Instance().Error("vm_ActivateTRMView handled with null");
        return;
      }

      if (e.NewView == TRMView.PopToPreviousView) {
        myCurrentView = (myPreviousViews.Count > 0) ? myPreviousViews.Pop() : TRMView.Normal;
      }
      else {
        myPreviousViews.Push(myCurrentView);
        myCurrentView = e.NewView;
      }

      if (myCurrentView == TRMView.Normal) {
        myPreviousViews.Clear();
      }

      ActivateTRMView();

      // The sender is unsubscribed only after the new content exists, so one event produces one
      // view change per view model.
      TaxReturnManagerBaseViewModel vm = sender as TaxReturnManagerBaseViewModel;
      if (vm != null) {
        vm.ActivateTRMViewEvent -= new EventHandler<ActivateTRMViewEventArgs>(vm_ActivateTRMView);
      }
    }

    /// <summary>
    /// Ends registration by resetting to Normal with an empty back stack; the sender's subscription
    /// is then dropped.
    /// </summary>
    internal void vm_RegistrationDone(object sender, EventArgs e) {
      myCurrentView = TRMView.Normal;
      myPreviousViews.Clear();
      ActivateTRMView();

      RegistrationBaseViewModel vm = sender as RegistrationBaseViewModel;
      if (vm != null) {
        vm.RegistrationDone -= new EventHandler(vm_RegistrationDone);
      }
    }
    #endregion methods for content swapping: handling events

    #region ViewContent
    /// <summary>
    /// Reads and writes through the hosted control's HomeBaseViewModel; if the data context is not
    /// that type, get returns null and set discards the value. Both need Start to have set
    /// myHomeBaseUC.
    /// </summary>
    internal UserControl ViewContent {
      get {
        HomeBaseViewModel vm = myHomeBaseUC.DataContext as HomeBaseViewModel;
        if (vm != null) {
          return vm.ViewContent;
        }
        return null;
      }
      set {
        HomeBaseViewModel vm = myHomeBaseUC.DataContext as HomeBaseViewModel;
        if (vm != null) {
          vm.ViewContent = value;
        }
        // Runs on every set, including one whose value was discarded.
        SetLiveCommunityTag();
      }
    }

    /// <summary>
    /// Reads the content back after a set; tags change only when the community service resolves and
    /// the content implements IUserControlNavigation. For example, W21099UserControl sets them to
    /// "BusinessW2_1099".
    /// </summary>
    private void SetLiveCommunityTag() {
      ICommunityService communityService = Ioc.TryResolve<ICommunityService>();
      IUserControlNavigation iUserControlNavigation = ViewContent as IUserControlNavigation;
      if (communityService != null && iUserControlNavigation != null) {
        communityService.Tags = iUserControlNavigation.LiveCommunityTag;
      }
    }
    #endregion ViewContent

    #region IDisposable
    internal bool IsDisposed {
      get { return disposed; }
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only the explicit Dispose path unsubscribes from the mediator; the finalizer path skips
    /// managed objects. After the first call, later calls do nothing but set the flag again.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      if (!disposed) {
        if (disposing) {
          UseCaseMeditor.CommandMediator.Unsubscribe(BeginLBQFlowCommand, BeginLBQFlow);
        }
      }
      disposed = true;
    }

    private bool disposed;

    /// <summary>
    /// Runs only when Dispose was never called, because Dispose suppresses finalization.
    /// </summary>
    ~HomeBaseUseCaseController() {
      Dispose(false);
    }

    #endregion IDisposable


    #region Commands


    #region not supported

    public bool CanExecute(string messageKey, EventArgs args) {
      return false; //unsupported
    }
    #endregion not supported

    /// <summary>
    /// This is a one-off. One downside is that we can't present a dynamic help key for
    /// this command. We show different help based on whether the registration screen
    /// is showing or not (show TRM help).
    /// </summary>
    public bool Execute(string messageKey, EventArgs args) {

      // Only the MoreAboutThisScreen key is acted on, and every path returns false. Before help is
      // shown, an active runtime is ensured, and a progress event is published just before one is
      // created.
      if (messageKey == MoreAboutThisScreenCommand) {

        ITaxDataModelService svc = null;
        try {
          svc = Ioc.TryResolve<ITaxDataModelService>();
          // The help form scan results come with the runtime, so create one when none is active.
          if (svc.ActiveRuntime == null) {
            UseCaseMeditor.EventMediator.Publish(
                ProgressEventKey, this, new ProgressEventArgs(
                    "accesshelpformscan",
                    UserPrompts.ProgressAccessHelpFormScan,
                    true));

            svc.ActiveRuntime = svc.CreateRuntime(new CreateRuntimeContext(true));
          }
        }

          //Accounting for a few conditions where the constructor failed to invoke the expected Runtime.
          //Attempt to handle these gracefully and with the correct app response.
        catch (ApplicationException appEx) {
          //This is an exception that generally can only  happen when the app is not installed correctly: so
          //there might a Rules xml exception in this case
          if (appEx.Message.Contains("BuildCacheException")) {
            // An ApplicationException without this text in its message is swallowed, and help is
            // still shown.
            Logger.Instance().Error("Form File Scan Failed");
            Logger.Instance().Error(appEx);
            ShutdownAppGracefully();
            return false;
          }
        }
        catch (ServiceOperationException svcEx) {
          Logger.Instance().Error(svcEx);
          // Codes 1 and 11 end the application; any other code is logged, and help is still shown.
          if (svcEx.Code == 1 || svcEx.Code == 11) {
            ShutdownAppGracefully();
            return false;
          }
        }
        catch (InvalidOperationException ioEx) {
          // The exception is rethrown unless a runtime ended up active anyway.
          if (svc != null && svc.ActiveRuntime != null) {
            // A runtime is active despite the exception, so log it and go on.
            Logger.Instance().Error("Exception from CreateRuntime method being Handled:", ioEx);
          }
          else {
            throw;
          }
        }

        // The registration control gets its own help key; every other screen gets the other key.
        string helpKey = ((ViewContent is RegistrationIndividualUserControl)) ? "Scr50039" : "faqstr16";
        HelpService.Instance.DisplayHelp(HelpType.FaqHelpType, helpKey);
      }

      return false; //unsupported
    }

    /// <summary>
    /// Exit code 0 goes through the WPF application when one exists; without it, the process is
    /// killed outright.
    /// </summary>
    private void ShutdownAppGracefully() {
      if (System.Windows.Application.Current != null) {
        System.Windows.Application.Current.Shutdown(0);
      }
      else {
        //In the event of an earlier exception that puts us off the radar, or a Mock test running.
        Process.GetCurrentProcess().Kill();
      }
    }



    #endregion Commands
  }
}
