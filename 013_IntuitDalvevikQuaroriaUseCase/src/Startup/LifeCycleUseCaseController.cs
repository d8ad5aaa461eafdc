/*
 * Runs the application's startup sequence and coordinates its shutdown. PerformStartup registers
 * services in the Ioc container step by step, refreshes the splash window, may show the license
 * and form-set selection dialogs, calls the caller's initializeMain callback and finally
 * initializes CEF when configuration allows it. InitializeShutdownManager stores the shutdown tree
 * root and subscribes two use-case mediator commands. The request handler asks the root whether
 * shutdown may proceed and reports that through CancelEventArgs. The shutdown handler ends CEF and
 * then shuts the tree down once, and ShutdownCompleted removes both subscriptions.
 */
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Base.Config;
using Intuit.Dalvevik.Map.Config;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.Interface;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.Net;
using Intuit.Dalvevik.Map.UI;
using Intuit.Dalvevik.Map.UI.Wpf;
using Intuit.Dalvevik.Quaroria.Kernel;
using Intuit.Dalvevik.Quaroria.Kernel.Config;
using Intuit.Dalvevik.Quaroria.Service;
using Intuit.Dalvevik.Quaroria.Service.Authentication;
using Intuit.Dalvevik.Quaroria.Service.CloudStore;
using Intuit.Dalvevik.Quaroria.Service.Delivery;
using Intuit.Dalvevik.Quaroria.Service.Entitlement;
using Intuit.Dalvevik.Quaroria.Service.Reporter;
using Intuit.Dalvevik.Quaroria.Service.Reporter.Reporter;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.UseCase.Startup.ViewModel;
using Intuit.Dalvevik.Quaroria.UseCase.Startup.Wpf;
using CefSharp;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Intuit.Dalvevik.Quaroria.UseCase.Startup
{
    public class LifeCycleUseCaseController
    {
        /// <summary>
        /// Public and settable so the CEF teardown run by ShutdownApplicationHandler can be
        /// replaced; setting it to null skips that step entirely.
        /// </summary>
        public static Action CefShutdownAction = CefShutdown;

        /// <summary>
        /// Keys read from the main configuration: the browser cache folder, the folder given to CEF
        /// for both locale and resource files, and the switch, default true, that decides whether
        /// PerformStartup initializes CEF.
        /// </summary>
        private const string cachePathKey = "Intuit.Dalvevik.Quaroria.BrowserCacheFolder";
        private const string executionPathKey = "Intuit.Dalvevik.Quaroria.ExecutionPath";
        private const string cefEnabledKey = "Intuit.Dalvevik.Quaroria.Service.CefEnabled";

        /// <summary>
        /// Set by InitializeShutdownManager; both shutdown handlers accept it being null and then
        /// only log.
        /// </summary>
        private IShutdownAware myShutdownTreeRoot;
        /// <summary>
        /// Set by ShutdownApplicationHandler so the tree is shut down at most once; volatile so a
        /// write made on one thread is seen by a handler reading it on another.
        /// </summary>
        private volatile bool myShutdownDone;

        #region Cef Session

        /// <summary>
        /// Acts only when CEF is initialized. Cookies are cleared through the running CEF cookie
        /// manager before Cef.Shutdown. Exceptions are not caught here; ShutdownApplicationHandler
        /// logs them and carries on.
        /// </summary>
        private static void CefShutdown()
        {
            if (Cef.IsInitialized)
            {
                Cef.GetGlobalCookieManager().DeleteCookies(string.Empty, string.Empty);
                Logger.Instance().Info("CEF - Deletion of cookies done");

                Cef.Shutdown();
                Logger.Instance().Info("CEF - CEF Shutdown completed");
            }
        }

        #endregion Cef Session

        #region ILifeCycleHandler Implementation

        /// <summary>
        /// PerformStartup
        /// </summary>
        public void PerformStartup(InitializeMainHandler initializeMain, Window splashWindow, Action<string> updateSplashStatus)
        {
            // Order matters: a rejected license throws ApplicationException out of this method
            // while only the alert service is registered, and initializeMain runs after all
            // service registrations but before CEF is initialized.
            Logger.Instance().Trace("LifeCycleUseCaseController.PerformStartup()");
            
            // startTime is reset before each timed block, so each trace line reports the seconds
            // spent in that block alone.
            var startTime = DateTime.Now;
            Map.Factory.Ioc.Register<IAlertService>(() => AlertService.Instance);
            Map.Factory.Ioc.Resolve<IAlertService>().SetDefaultAlertHandler();
            Logger.Instance().Trace("AlertService -- done in " + (DateTime.Now - startTime).TotalSeconds + " seconds");

            if (splashWindow != null && updateSplashStatus != null)
            {
                updateSplashStatus("OK, we know it's taking a little more than a moment...");
                // Invoking an empty delegate at Render priority on the splash dispatcher makes
                // queued work at that priority or higher, including the redraw, run first, so the
                // new status text appears before startup continues.
                splashWindow.Dispatcher.Invoke(DispatcherPriority.Render, new Action(delegate { }));
                Logger.Instance().Trace("Splashscreen.Update -- done Initializing message");
            }

            #region BSL UserNotificationsUseCase.LicenseAgreementUseCase

            // A declined license makes ShowLicenseDialog throw, which aborts the rest of startup.
            if (LicenseViewModel.IsShowLicense())
            {
                ShowLicenseDialog(splashWindow);
            }
            #endregion

            Map.Factory.Ioc.Register<IWebResponse, WebResponse>();
            Map.Factory.Ioc.Register<IDiagnosticService, DiagnosticService>(true);

            #region Initialize Application Session Attributes

            // Failures inside are logged and swallowed, so startup continues even when
            // IApplicationSessionAttribute ends up unregistered.
            InitApplicationSessionAttribute();

            #endregion

            #region BSL DeliveryUseCase.ApplicationStartup

            startTime = DateTime.Now;
            Logger.Instance().Trace("DeliveryService.Startup");
            // Only FileNotFoundException is caught: a missing delivery component is logged and
            // startup continues without updates, while any other exception leaves PerformStartup.
            try
            {
                startTime = DateTime.Now;
                IDeliveryService m_deliveryService = eDelivery.Instance;
                Map.Factory.Ioc.Register<IDeliveryService>(m_deliveryService);

                // With a splash window, the delivery service receives it wrapped in WinFormShim;
                // without one it receives null.
                if (splashWindow != null)
                {
                    m_deliveryService.Startup(new WinFormShim(splashWindow));
                }
                else
                {
                    m_deliveryService.Startup(null);
                }
                Logger.Instance().Trace("DeliveryService.Startup -- done in " + (DateTime.Now - startTime).TotalSeconds + " seconds");
            }
            catch (FileNotFoundException e)
            {
                Logger.Instance().Error("Failed to load ESD: running without update");
                Logger.Instance().Error(e);
            }
            #endregion BSL DeliveryUseCase.ApplicationStartup

            #region BSL EntitlementUseCase.UseCase

            startTime = DateTime.Now;
            EntitlementService.Instance.RegisterEntitlementHandler(EntitlementPresenter.EntitlmentHandler);
            Logger.Instance().Trace("Register EntitlementHandler -- done in " + (DateTime.Now - startTime).TotalSeconds + " seconds");

            startTime = DateTime.Now;
            EntitlementService.Instance.InitEntitlementService();
            EntitlementService.Instance.RegisterPurchaseHandler(EntitlementPresenter.InvokePurchaseDialog);
            EntitlementService.Instance.RegisterPurchaseStatesHandler(EntitlementPresenter.PurchaseStatesHandler);
            EntitlementService.Instance.RegisterPriceHandler(EntitlementPresenter.PriceHandler);
            EntitlementService.Instance.RegisterTaxReturnProjectCreatedHandler(EntitlementPresenter.TaxReturnProjectCreatedHandler);
            EntitlementService.Instance.RegisterInvokeSaveEntitlementsDialogHandler(EntitlementPresenter.InvokeSaveEntitlementsDialogHandler);
            EntitlementService.Instance.RegisterGetAvailableFreeStatesHandler(EntitlementPresenter.GetAvailableFreeStatesHandler);
            EntitlementService.Instance.RegisterIsStateEntitledHandler(EntitlementPresenter.IsStateEntitled);
            EntitlementService.Instance.SetMachineId();
            // Purchase requests arrive on the service mediator, unlike the dialog and shutdown
            // commands, which use the use-case mediator.
            ServiceMediator.CommandMediator.Subscribe("Intuit.Dalvevik.Quaroria.Service.Entitlement.IEntitlementServicePurchaseItems", OnPurchaseItems);
            Logger.Instance().Trace("Entitlement setup -- done in " + (DateTime.Now - startTime).TotalSeconds + " seconds");

            #endregion
            
            #region BSL AuthenticationUseCase.AuthenticationUseCase
            // These services are registered as ready-made instances rather than as types for Ioc
            // to construct.
            Map.Factory.Ioc.Register<IAuthentication>(new AuthenticationImpl());
            #endregion

            #region BSL TaxDataModelUseCase.TaxDataModelUseCase

            Map.Factory.Ioc.Register<ITaxReturnDataStore>(new TaxReturnDataStoreService());
            Map.Factory.Ioc.Register<ITaxReturnSync>(new TaxReturnSyncService());

            #endregion

            #region BSL CloudStore.CloudStoreUserCase

            Map.Factory.Ioc.Register<ICloudStoreService>(new CloudStoreService());

            #endregion

            if (splashWindow != null && updateSplashStatus != null)
            {
                updateSplashStatus("Thanks for your patience, we're almost there...");
                splashWindow.Dispatcher.Invoke(DispatcherPriority.Render, new Action(delegate { }));
                Logger.Instance().Trace("Splashscreen.Update -- start Starting TurboTax");
            }

            #region Form Selection Dialog

            // The selection dialog needs tax-dev mode on in product attributes and the
            // formset-selection preference, default true, left on; it may shut the application
            // down.
            if (TaxDevTools.IsTaxDevMode() && TaxDevTools.FormsetSelectionEnabled)
            {
                ShowTaxDevGroupSelectionDialog();
            }
            #endregion

            // The callback receives this controller as sender and an empty StartupEventArgs; a
            // null callback is skipped.
            if (initializeMain != null)
            {
                initializeMain(this, new StartupEventArgs());
            }

            var wntaConfiguration = ConfigManager.GetConfiguration(ConfigConst.WntaConfiguration);
            // CEF is initialized only after initializeMain returns, and only while the
            // configuration switch, default true, stays on.
            if (wntaConfiguration.GetBoolean(cefEnabledKey, true))
            {
                InitializeCefSettings();
            }

            Logger.Instance().Trace("LifeCycleUseCaseController.PerformStartup() - done");
        }

        private void InitializeCefSettings()
        {
            // Returning early keeps Cef.Initialize from being called a second time in the same
            // process.
            if (Cef.IsInitialized)
            {
                return;
            }

            Logger.Instance().Info("InitializeCefSettings -- Initializing Cef Settings");

            var settings = new CefSettings();
            var configuration = ConfigManager.GetConfiguration(ConfigConst.WntaConfiguration);
            // Rendering is tuned for off-screen use: windowless rendering, forced renderer
            // accessibility, GPU acceleration and WebGL disabled, and CEF's own logging turned
            // off.
            settings.SetOffScreenRenderingBestPerformanceArgs();
            settings.CefCommandLineArgs.Add("--force-renderer-accessibility", "1");
            settings.CachePath = configuration.GetString(cachePathKey, string.Empty);
            // Session cookies and user preferences are kept by CEF across runs instead of being
            // discarded on exit.
            settings.PersistSessionCookies = true;
            settings.PersistUserPreferences = true;
            settings.LocalesDirPath = configuration.GetString(executionPathKey, string.Empty);
            settings.ResourcesDirPath = configuration.GetString(executionPathKey, string.Empty);
            settings.DisableGpuAcceleration();
            settings.WindowlessRenderingEnabled = true;
            settings.CefCommandLineArgs.Add("disable-webgl", "1");
            settings.LogSeverity = LogSeverity.Disable;
            // The remote debugging port is opened only when the runtime reports debug mode.
            if (RuntimeMode.IsInDebugMode())
            {
                settings.RemoteDebuggingPort = 8088;
            }
            Cef.Initialize(settings);

            Logger.Instance().Info("InitializeCefSettings -- Initializing Cef Settings Completed");
        }

        /// <summary>
        /// InitApplicationSessionAttribute
        /// </summary>
        private void InitApplicationSessionAttribute()
        {
            try
            {
                var applicationSessionAttribute = ApplicationSessionAttribute.Instance;
                var preferencesConfiguration = ConfigManager.GetConfiguration(ConfigConst.WntaPreferences);
                // The first-launch flag defaults to true when the preference entry is missing, so
                // a fresh install counts as a first launch; the registration below only happens
                // when this read succeeds.
                applicationSessionAttribute.IsFirstLaunchAfterInstallation = preferencesConfiguration.GetBoolean(StartupConst.PostFirstLaunchActionPending, true);

                Map.Factory.Ioc.Register<IApplicationSessionAttribute>(applicationSessionAttribute);
            }
            catch (Exception exception)
            {
                Logger.Instance().Error("LifeCycleUseCaseController.InitApplicationSessionAttribute() failed with exception : " + exception);
            }
        }

        internal void ShowTaxDevGroupSelectionDialog()
        {
            var viewModel = new TaxDevGroupSelectionViewModel();
            // With a single form-path option, the view model launches it directly and no dialog is
            // shown.
            if (viewModel.IsOnlyOneFormPathItem())
            {
                viewModel.LaunchWithOnlyFormPathItem();
                return;
            }

            var dialog = new TaxDevGroupSelectionView(viewModel);
            // The dialog is shown through the DialogPrompt command; a non-null result is cast to
            // bool, so it must be a boxed bool.
            var retValue = UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.DialogPrompt", new WpfDialogPromptProxy(dialog), new EventArgs());

            // Shutdown the application if and only if the user explicitly clicks the Close button
            if (retValue != null && (bool)retValue == false)
            {
                // Application.Current.Shutdown only asks WPF to end the dispatcher loop; this
                // method still returns, and PerformStartup goes on to initializeMain and CEF
                // setup.
                Application.Current.Shutdown();
            }
        }

        internal void ShowLicenseDialog(Window splashWindow)
        {
            IDialogPrompt wpfDialogPrompt = new WpfDialogPromptProxy(new LicenseView(new LicenseViewModel()));
            // When a splash window exists, it becomes the dialog's parent.
            wpfDialogPrompt.Parent = (splashWindow != null ? splashWindow : null);
            // Convert.ToBoolean turns a null result into false, so a dialog that returns nothing
            // counts as a rejection and throws ApplicationException.
            var result = Convert.ToBoolean(UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.DialogPrompt",
                wpfDialogPrompt, new EventArgs()));

            if (!result)
            {
                throw new ApplicationException("UserRejectsLicense");
            }
        }

        /// <summary>
        /// StartupCompleted
        /// </summary>
        public void StartupCompleted()
        {
        }

        #endregion

        #region IShutdownManager Implementation

        public void InitializeShutdownManager(IShutdownAware shutdownTreeRoot)
        {
            Logger.Instance().Info("LifeCycleUseCaseController::InitializeShutdownManager()");

            // Resets the done flag together with the new root, so a fresh tree can be shut down
            // once more.
            myShutdownTreeRoot = shutdownTreeRoot;
            myShutdownDone = false;
            UseCaseMeditor.CommandMediator.Subscribe("Intuit.Dalvevik.Quaroria.UseCase.Commands.RequestShutdown", RequestShutdownHandler);
            UseCaseMeditor.CommandMediator.Subscribe("Intuit.Dalvevik.Quaroria.UseCase.Commands.ShutdownApplication", ShutdownApplicationHandler);
        }

        /// <summary>
        /// Removes the same method groups that InitializeShutdownManager subscribed; neither the
        /// root nor the done flag is cleared.
        /// </summary>
        public void ShutdownCompleted()
        {
            Logger.Instance().Info("LifeCycleUseCaseController::ShutdownCompleted()");

            UseCaseMeditor.CommandMediator.Unsubscribe("Intuit.Dalvevik.Quaroria.UseCase.Commands.RequestShutdown", RequestShutdownHandler);
            UseCaseMeditor.CommandMediator.Unsubscribe("Intuit.Dalvevik.Quaroria.UseCase.Commands.ShutdownApplication", ShutdownApplicationHandler);
        }

        /// <summary>
        /// Returns the purchase dialog's result for PurchaseEventArgs and null for any other event
        /// args.
        /// </summary>
        private object OnPurchaseItems(object sender, EventArgs ea)
        {
            var pea = ea as PurchaseEventArgs;
            if (pea != null)
            {
                return EntitlementPresenter.InvokePurchaseDialog(pea.CommerceItems);
            }

            return null;
        }

        /// <summary>
        /// The answer is written into CancelEventArgs.Cancel rather than returned; every path
        /// returns null, and other argument types get no answer at all.
        /// </summary>
        private object RequestShutdownHandler(object sender, EventArgs args)
        {
            Logger.Instance().Info("LifeCycleUseCaseController::RequestShutdownHandler()");

            var cancelEventArgs = args as CancelEventArgs;

            // Once the tree has been shut down, any further request is allowed.
            if (myShutdownDone)
            {
                Logger.Instance().Warn("LifeCycleUseCaseController::RequestShutdownHandler():We have already shutdown, so return TRUE");

                if (cancelEventArgs != null)
                {
                    cancelEventArgs.Cancel = false;
                }
                return null;
            }

            // With no root, Cancel keeps whatever value the caller set.
            if (myShutdownTreeRoot != null)
            {
                bool canShutDown = myShutdownTreeRoot.CanShutdown();

                if (cancelEventArgs != null)
                {
                    cancelEventArgs.Cancel = !canShutDown;
                }

                Logger.Instance().Info("LifeCycleUseCaseController::RequestShutdownHandler(): CanShutdown=" + canShutDown);
            }
            else
            {
                Logger.Instance().Info("LifeCycleUseCaseController::RequestShutdownHandler(): myShutdownTreeRoot is NULL");
            }

            return null;
        }

        private object ShutdownApplicationHandler(object sender, EventArgs args)
        {
            Logger.Instance().Info("LifeCycleUseCaseController::ShutdownApplicationHandler()");

            // CEF teardown runs on every call, before the done check, so a repeated command
            // invokes CefShutdownAction again; a failure there is logged and does not stop the
            // tree shutdown.
            try
            {
                if (CefShutdownAction != null)
                {
                    CefShutdownAction();
                }
            }
            catch (Exception exception)
            {
                Logger.Instance().Error("LifeCycleUseCaseController::ShutdownApplicationHandler() - Error on Shutdown Cef", exception);
            }

            Logger.Instance().Info("LifeCycleUseCaseController::ShutdownApplicationHandler() - Shutdown Tree Root");

            if (myShutdownDone)
            {
                return null;
            }

            // The flag is set before Shutdown runs, so a reentrant ShutdownApplication returns at
            // once and any later RequestShutdown is allowed; if Shutdown throws, the flag stays
            // set.
            myShutdownDone = true;

            if (myShutdownTreeRoot != null)
            {
                myShutdownTreeRoot.Shutdown();
            }

            return null;
        }

        #endregion
    }
}
