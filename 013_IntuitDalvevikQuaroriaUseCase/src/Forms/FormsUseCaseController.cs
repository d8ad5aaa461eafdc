/*
 * Runs the forms mode of the tax return UI: it hosts rendered form copies as tabs (and popup
 * windows) inside a dock manager, opens or creates those copies through the tax data model
 * service, and shows itemization, tax history, tax summary, calculator and form error windows. The
 * constructor wires handlers onto the shared TaxForms instance, the tax data model service and the
 * mediators. StartOpenForms must run before ShowForm can add tabs, because it builds the dock
 * manager that most methods read. StopOpenForms tears that state down again. Dock items are keyed
 * by form copy address, which is how removal, title refresh, error navigation and tab history find
 * the right view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Base;
using Intuit.Dalvevik.Map.Base.Config;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.Logging;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.UI;
using Intuit.Dalvevik.Map.UI.Wpf;
using Intuit.Dalvevik.Quaroria.Common;
using Intuit.Dalvevik.Quaroria.Kernel;
using Intuit.Dalvevik.Quaroria.Kernel.Config;
using Intuit.Dalvevik.Quaroria.Service;
using Intuit.Dalvevik.Quaroria.Service.Analytics.Replatforming;
using Intuit.Dalvevik.Quaroria.Service.Entitlement;
using Intuit.Dalvevik.Quaroria.Service.Forms;
using Intuit.Dalvevik.Quaroria.Service.Forms.Forms.WPF;
using Intuit.Dalvevik.Quaroria.Service.Forms.Forms.ViewModel;
using Intuit.Dalvevik.Quaroria.Service.Forms.RenderModel;
using Intuit.Dalvevik.Quaroria.Service.Fuego.WebPlayer;
using Intuit.Dalvevik.Quaroria.Service.Help;
using Intuit.Dalvevik.Quaroria.Service.Replatforming;
using Intuit.Dalvevik.Quaroria.Service.Reporter;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.UseCase.Forms.ViewModel;
using Intuit.Dalvevik.Quaroria.UseCase.Forms.Wpf;

namespace Intuit.Dalvevik.Quaroria.UseCase.Forms
{
    /// <summary>
    /// Implements ICommandTarget so mediator commands can be routed to the selected form tab. Every
    /// constructor call replaces the static TaxForms.Instance and Dispose sets it to null, so this
    /// controller governs that shared instance's lifetime.
    /// </summary>
    public class FormsUseCaseController : ICommandTarget, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Created anew by each StartOpenForms and set to null by DisposeFormsDisplayControl. Its
        /// Items are the docked tabs, and its PopupItems are windows whose Content is a
        /// DockManagerItem; both are matched by Key, the form copy address.
        /// </summary>
        private DockManagerControl myDockManager;
        /// <summary>
        /// The panel that hosts the open forms list; it is set by StartOpenForms and cleared by
        /// DisposeOpenFormsWorkspace.
        /// </summary>
        private Panel myOpenFormsWorkspace;
        /// <summary>
        /// The panel that receives the error view and the dock manager; it is set to null by
        /// DisposeFormsDisplayControl.
        /// </summary>
        private Panel myFormDisplayWorkspace;
        /// <summary>
        /// Holds at most one calculator window; myCalculator_FormClosed sets it back to null.
        /// </summary>
        private CalculatorView ttCalculator;
        private ITaxDataModelService myTaxDataModelService;
        /// <summary>
        /// Stays null unless StartOpenForms receives a non-null value, and is then handed to every
        /// form view this controller builds.
        /// </summary>
        private IFormRenderModel myRenderModel;
        /// <summary>
        /// Same rule as the render model: it changes only when StartOpenForms passes a non-null
        /// interaction model.
        /// </summary>
        private IFormInteractionModel myInteractionModel;
        private bool myIsDockDragEnabled;
        private UserControl myOpenFormsControl;
        private FormErrorView myFormErrorView;
        /// <summary>
        /// Records the key of each tab as it is selected. CloseForm and wpfView_RequestRemoveForm
        /// drop entries, and SetSelectedTabToNextIfAny reads the last entry to decide which tab to
        /// reselect.
        /// </summary>
        private HistoryCommand historyFormsOpened = new HistoryCommand();
        /// <summary>
        /// Preference key under WntaPreferences that stores the ShowAddressToolTips setting as a
        /// bool string.
        /// </summary>
        private string myShowAddressToolTipsKey = "Intuit.Dalvevik.Quaroria.UseCase.Forms.FormsUseCaseController.ShowAddressToolTips";

        #endregion

        /// <summary>
        /// Holds configuration key names; it is abstract and has only constants, so it is never
        /// instantiated.
        /// </summary>
        public abstract class ConfigKey
        {
            /// <summary>
            /// Read by ShowTaxHistory from the WntaConfiguration, where a missing value means
            /// false.
            /// </summary>
            public const string ShouldUseLegacyTaxForm = "Intuit.Dalvevik.Quaroria.TaxForm.ShouldUseLegacyTaxForm";
        }
        #region Construction and Initialization

        /// <summary>
        /// A parameterless constructor for the class.
        /// </summary>
        public FormsUseCaseController()
            : this(null, null)
        {
        }

        /// <summary>
        /// A constructor for the forms controller which optionally takes an IFormAccessor.
        /// </summary>
        /// <param name="formsAccessor">An instance of the forms accessor interface.</param>
        public FormsUseCaseController(IFormsAccessor formsAccessor, ITaxDataModelService taxDataModelService)
        {
            // Replaces any earlier shared instance, so the handlers attached below bind to this
            // new one and not to a previous controller's.
            TaxForms.Instance = new TaxForms(formsAccessor);

            // The parameterless constructor always takes this branch and resolves the service from
            // the container.
            if (taxDataModelService == null)
            {
                myTaxDataModelService = Ioc.Resolve<ITaxDataModelService>();
            }
            else
            {
                myTaxDataModelService = taxDataModelService;
            }

            // These handlers let the forms service ask this controller to display, close, refresh
            // errors and itemize without holding a reference to it.
            TaxForms.Instance.DisplayForm += TaxForms_DisplayForm;
            myTaxDataModelService.GroupCopyRemoved += myTaxDataModelService_GroupCopyRemoved;
            myTaxDataModelService.ContainerCopyRemoved += myTaxDataModelService_ContainerCopyRemoved;
            TaxForms.Instance.CloseAllOpenedForms += this.TaxForms_CloseAllForms;
            TaxForms.Instance.RefreshFormErrors += this.TaxForms_RefreshFormErrors;
            TaxForms.Instance.DisplayItemization += this.TaxForms_DisplayItemization;

            // Mediator subscriptions by message key: closing a return stops forms mode, and the
            // ShowFormAsync event is the path that Presenter_ShowForm uses to reach
            // ShowFormAsyncHandler.
            UseCaseMeditor.CommandMediator.Subscribe("Intuit.Dalvevik.Quaroria.UseCase.Commands.TaxReturnClosed", new CommandHandler(CloseTaxReturnHandler));
            ServiceMediator.EventMediator.Subscribe("Intuit.Dalvevik.Quaroria.Service.Forms.ItemizationDisplay", new EventHandler(ShowItemizationDisplayHandler));
            ServiceMediator.EventMediator.Subscribe("Intuit.Dalvevik.Quaroria.Service.Forms.FuegoItemizationDisplay", new EventHandler(ShowFuegoItemizationDisplayHandler));
            ServiceMediator.EventMediator.Subscribe("Intuit.Dalvevik.Quaroria.Service.Forms.RequestLink", new EventHandler(RequestLinkHandler));
            UseCaseMeditor.EventMediator.Subscribe("Intuit.Dalvevik.Quaroria.UseCase.Commands.ShowFormAsync", new EventHandler(ShowFormAsyncHandler));
        }

        #endregion

        /// <summary>
        /// Closes the UI for a container copy the data model removed. Itemization copies are
        /// skipped because they are shown in ItemizationWindow dialogs, not dock tabs.
        /// </summary>
        internal void myTaxDataModelService_ContainerCopyRemoved(object sender, ContainerCopyEventArgs e)
        {
            // Do not close leaf form if it was not rendered in the winforms accessor
            if (e.Copy.Type == ContainerCopy.ContainerType.Itemization)
            {
                return;
            }

            // CloseForm runs before the dock manager check; it tells the forms service about the
            // close first and then asserts on its own if the dock manager is missing.
            CloseForm(e.Copy.Address);

            if (myDockManager == null)
            {
                System.Diagnostics.Debug.Assert(false, "myDockManager should not be null");
                return;
            }
            // FormsModeActive is set by ShowForm and cleared by StopOpenForms, so outside forms
            // mode no mode switch or reselection happens.
            if (FormsModeActive)
            {
                // If the user is in Forms Mode but they delete their last form, switch the UI back to interview mode
                if (myDockManager.DockContainer.Items.Count == 0)
                {
                    // Published asynchronously here, while wpfView_RequestCloseForm publishes the
                    // same switch synchronously.
                    UseCaseMeditor.CommandMediator.AsyncPublish("Intuit.Dalvevik.Quaroria.UseCase.Commands.SwitchActiveMode", this, new SwitchActiveModeEventArgs(SwitchActiveModeEventArgs.Mode.Interview), null);
                }

                // This does nothing if another tab is still selected; it only acts when the
                // removal left no tab selected.
                SetSelectedTabToNextIfAny();
            }
        }

        /// <summary>
        /// Invoked when the transmissions show up from the task manager.
        /// </summary>
        public void StartOpenForms(Panel openFormsWorkspace, Panel formDisplayWorkspace)
        {
            // Passing null models keeps whatever render and interaction models were stored before.
            StartOpenForms(openFormsWorkspace, formDisplayWorkspace, null, null);
        }

        /// <summary>
        /// Invoked when the transmissions show up from the task manager.
        /// </summary>
        public void StartOpenForms(Panel openFormsWorkspace, Panel formDisplayWorkspace, IFormRenderModel renderModel, IFormInteractionModel interactionModel)
        {
            if (openFormsWorkspace == null)
            {
                throw new ArgumentNullException("openFormsWorkspace");
            }
            if (formDisplayWorkspace == null)
            {
                throw new ArgumentNullException("formDisplayWorkspace");
            }

            // Starts the timer that SendExitFormsModeMetrics stops when forms mode ends.
            PerformanceTracking.Start("Time Spent On Forms Mode");

            myOpenFormsWorkspace = openFormsWorkspace;
            myFormDisplayWorkspace = formDisplayWorkspace;

            // Reading OpenFormsControl creates the open forms view on first use, or again after
            // DisposeOpenFormsControl has cleared it.
            myOpenFormsWorkspace.Children.Clear();
            myOpenFormsWorkspace.Children.Add(this.OpenFormsControl);

            // Null arguments leave the earlier models in place, so a later call without models
            // reuses the ones from an earlier call.
            if (renderModel != null)
            {
                myRenderModel = renderModel;
            }
            if (interactionModel != null)
            {
                myInteractionModel = interactionModel;
            }

            // A fresh dock manager per call, so tabs from an earlier forms session are not carried
            // over.
            myDockManager = new DockManagerControl();

            // Dock values take effect only if the workspace is a DockPanel. Adding the error view
            // first lets it claim the bottom strip before the dock manager is laid out.
            formDisplayWorkspace.Children.Clear();
            formDisplayWorkspace.Children.Add(this.FormErrorView);
            DockPanel.SetDock(this.FormErrorView, Dock.Bottom);
            formDisplayWorkspace.Children.Add(myDockManager);
            DockPanel.SetDock(myDockManager, Dock.Top);

            // Unsubscribed in StopOpenForms. Two StartOpenForms calls without a Stop in between
            // subscribe the handler twice.
            Ioc.Resolve<ITaxDataModelService>().CalcsComplete += taxService_CalcsComplete;
        }

        // For these we simply need to update their container titles in the docktabs
        internal void taxService_CalcsComplete(object sender, EventArgs e)
        {
            // Walks every container copy of the active project and, for each tab or popup whose
            // key equals the copy address, rewrites its header with the trimmed ShortName. This
            // keeps titles current after a calculation changes a copy's name.
            var taxService = Ioc.Resolve<ITaxDataModelService>();
            var enumContext = new EnumerateContainerCopiesContext(taxService.ActiveTaxReturnProject);
            foreach (var cs in taxService.EnumerateContainerCopies(enumContext))
            {
                foreach (var curCopy in cs.Containers)
                {
                    foreach (var curOpenItem in myDockManager.DockContainer.Items.Cast<DockManagerItem>().Where(curOpenItem => curOpenItem.Key == curCopy.Address))
                    {
                        curOpenItem.Header = curCopy.ShortName.Trim();
                    }

                    // Popup windows carry the DockManagerItem as their Content, so both the key
                    // test and the header update go through that cast.
                    foreach (var curCopyItem in myDockManager.DockContainer.PopupItems.Where(curOpenItem => ((DockManagerItem) curOpenItem.Content).Key == curCopy.Address).Select(curOpenItem => (DockManagerItem)curOpenItem.Content))
                    {
                        curCopyItem.Header = curCopy.ShortName.Trim();
                    }
                }
            }
        }

        /// <summary>
        /// Invoked when the transmissions hide from the task manager.
        /// </summary>
        public void StopOpenForms()
        {
            // The order matters: CloseAllForms needs the dock manager, which
            // DisposeFormsDisplayControl then sets to null, so closing must come before disposal.
            Ioc.Resolve<ITaxDataModelService>().CalcsComplete -= taxService_CalcsComplete;

            CloseAllForms();
            DisposeOpenFormsControl(this, new EventArgs());
            DisposeFormsDisplayControl(this, new EventArgs());
            DisposeOpenFormsWorkspace();

            // Only the first FormErrorWindow found among the application's windows is closed; when
            // there is no Application, nothing is looked up.
            var formErrorWindow = Application.Current == null ? null : Application.Current.Windows.OfType<FormErrorWindow>().FirstOrDefault();
            if (formErrorWindow != null)
            {
                formErrorWindow.Close();

            }
            // Cleared before the exit metrics are sent, so a later container removal no longer
            // triggers mode switching.
            FormsModeActive = false;
            SendExitFormsModeMetrics();
        }

        private void SendExitFormsModeMetrics()
        {
            var myTaxDataModelService = Ioc.Resolve<ITaxDataModelService>();
            // A negative result is skipped and no metric is published. Otherwise minutes are
            // truncated: for example, 150000 ms is 2.5 minutes and is sent as "2".
            long timeSpentInMilliseconds = PerformanceTracking.Stop("Time Spent On Forms Mode");
            if (timeSpentInMilliseconds > -1)
            {
                IDictionary<string, string> metricsSet = new Dictionary<string, string>();
                metricsSet["TimeSpentInMinutes"] = ((long)TimeSpan.FromMilliseconds(timeSpentInMilliseconds).TotalMinutes).ToString();
                UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", null, new MetricsAggregatorEventArgs("ExitFormsMode", metricsSet));
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Complexity acceptable in this instance, refactored other methods that were too complex that we called from here")]
        private void TaxForms_DisplayForm(object sender, FormsDisplayEventArgs e)
        {
            // Shows the form synchronously, then announces the entry into forms mode
            // asynchronously with the same event data.
            ShowForm(sender, e, null);
            UseCaseMeditor.EventMediator.AsyncPublish("Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.UserEnteredFormsModeFromInterview", sender, e);
        }

        /// <summary>
        /// Handler for the forms service's close-all event; it closes every tab and popup.
        /// </summary>
        private void TaxForms_CloseAllForms(object sender, EventArgs e)
        {
            CloseAllForms();
        }

        private void TaxForms_RefreshFormErrors(object sender, EventArgs e)
        {
            // Reading FormErrorView creates the view if it does not exist yet, so this refresh
            // always has a target.
            if (this.FormErrorView != null)
            {
                this.FormErrorView.ViewModel.ForceRefresh();
            }
            var formErrorWindow = Application.Current == null ? null : Application.Current.Windows.OfType<FormErrorWindow>().FirstOrDefault();
            if (formErrorWindow != null)
            {
                // The refresh of the separate error window is queued on the dispatcher of the
                // calling thread and runs after this handler returns.
                Dispatcher.CurrentDispatcher.BeginInvoke((Action) (() =>
                    {
                        formErrorWindow.ViewModel.ForceRefresh();
                    }));
            }
        }

        internal void TaxForms_DisplayItemization(object sender, ItemizationDisplayEventArgs e)
        {
            // Shows event data that is already complete; unlike wpfView_RequestDisplayItemization,
            // it does not go through CreateItemization first.
            ShowItemization(e);
        }

        /// <summary>
        /// Determines whether context is sends debugmenu to WinForms accessor.
        /// </summary>
        public bool EnableDebugMenuFill()
        {
            // Returns false when no tab is selected; otherwise the forms accessor decides for the
            // active copy address.
            CoreFormsAccessor accessor = new CoreFormsAccessor();
            bool bEnable = false;
            string address = this.ActiveFormAddress;
            if (!string.IsNullOrEmpty(address))
            {
                bEnable = accessor.Forms.EnableDebugMenuFillAll(address);
            }
            return bEnable;
        }

        /// <summary>
        /// Fill all fields with sample data for test input.
        /// </summary>
        public void DebugMenuFillAll()
        {
            // Asks a Yes/No question first. Only an explicit Yes sets unique checkbox letters; a
            // null result or No leaves it false.
            var args = new AlertEventArgs("If you are print testing, do you want a unique letter in each checkbox for the current form?\n");
            args.Caption = "Fill All Fields";
            args.Icon = System.Windows.Forms.MessageBoxIcon.Question;
            args.Buttons = System.Windows.Forms.MessageBoxButtons.YesNo;

            var prompt = new WpfDialogPromptProxy(new AlertDialog(args));
            var result = UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.AlertPrompt", prompt, args) as AlertEventArgs;
            bool uniqueCheckBox = false;
            if ((result != null) && (result.Result == System.Windows.Forms.DialogResult.Yes))
            {
                uniqueCheckBox = true;
            }
            // The fill is skipped entirely when no tab is selected, even after the user has
            // answered the prompt.
            CoreFormsAccessor accessor = new CoreFormsAccessor();
            if (!string.IsNullOrEmpty(this.ActiveFormAddress))
            {
                accessor.Forms.DebugMenuFillAllFields(uniqueCheckBox, this.ActiveFormAddress);
            }
        }

        /// <summary>
        /// Relies on OpenFormsControl always being an OpenFormsView, which its getter guarantees by
        /// construction.
        /// </summary>
        public void ShowAddFormDialog()
        {
            ((OpenFormsView)this.OpenFormsControl).ViewModel.ShowAddFormDialog();
        }

        /// <summary>
        /// A method for adding a form UI container to the MDI mode.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event data.</param>
        /// <param name="hostAccessor">The view control accessor.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complexity acceptable in this instance")]
        public void ShowForm(object sender, FormsDisplayEventArgs e, IFormsViewControlAccessor hostAccessor)
        {
            // Resolves which form copy to show, creating one if needed, then selects its tab or
            // opens a new WpfFormView tab. It needs StartOpenForms to have built the dock manager
            // before the non-popup branch runs.
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // Set before any resolution, so forms mode counts as active even if no form ends up
            // displayed.
            FormsModeActive = true;

            // Navigating to single form
            if (string.IsNullOrEmpty(e.FormCopyAddress) && string.IsNullOrEmpty(e.FormTemplateAddress))
            {
                var enumContext = new EnumerateContainerCopiesContext(myTaxDataModelService.ActiveTaxReturnProject);
                enumContext.Primary = true;
                foreach (ContainerCopyList currentCopyList in myTaxDataModelService.EnumerateContainerCopies(enumContext))
                {
                    foreach (var currentPrimaryContainerCopy in currentCopyList.Containers)
                    {
                        e.FormCopyAddress = currentPrimaryContainerCopy.Address;
                        break;
                    }
                    break;
                }
            }

            // Single form does not exist, need to create it
            if (string.IsNullOrEmpty(e.FormCopyAddress))
            {
                var createContainerContext = new CreateContainerCopyContext(myTaxDataModelService.ActiveTaxReturnProject);
                createContainerContext.ContainerTemplateId = e.FormTemplateAddress;

                // Networking form or other linked data
                if (e.QuickZoomObject != null)
                {
                    createContainerContext.DynamicLinkAddress = new ValueAddress();
                    createContainerContext.DynamicLinkAddress.CopyAddress = e.QuickZoomObject.FormCopyAddress;
                    createContainerContext.DynamicLinkAddress.FieldIndex = e.QuickZoomObject.FieldIndex;
                    createContainerContext.DynamicLinkAddress.ElementIndex = e.QuickZoomObject.ElementIndex;
                }

                try
                {
                    // The returned context either carries the new Copy, or has a null Copy,
                    // meaning the service wants the user to choose.
                    createContainerContext = myTaxDataModelService.CreateContainerCopy(createContainerContext);

                    // A new form was created
                    if (createContainerContext.Copy != null)
                    {
                        e.FormCopyAddress = createContainerContext.Copy.Address;
                        // When the service names a quick-zoom target field, focus goes there
                        // instead of the requested indices.
                        if (createContainerContext.QZTargetAddress != null)
                        {
                            e.FieldIndex = createContainerContext.QZTargetAddress.FieldIndex;
                            e.ElementIndex = createContainerContext.QZTargetAddress.ElementIndex;
                        }
                    } 
                    // Choice was made
                    else
                    {
                        // The choice window reports its pick through Presenter_ShowForm, which
                        // comes back into ShowForm asynchronously via the ShowFormAsync event.
                        AddFormNavigationWindow formWindow = new AddFormNavigationWindow()
                        {
                            ViewModel = { ContainerCopyContext = createContainerContext }
                        };
                        formWindow.ViewModel.ShowForm += new EventHandler<FormsDisplayEventArgs>(Presenter_ShowForm);
                        WpfDialogPromptProxy prompt = new WpfDialogPromptProxy(formWindow);
                        ServiceMediator.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.Kernel.ServiceCommands.DialogPrompt", prompt, new EventArgs());
                    }
                }
                catch (ServiceOperationException exception)
                {
                    // Service failures are logged and swallowed; the address then stays empty and
                    // the method returns below.
                    Logger.Instance().Error(exception);
                }
            }

            // Reached with an empty address when no primary copy exists and creation failed or a
            // choice window was shown.
            if (string.IsNullOrEmpty(e.FormCopyAddress))
            {
                return;
            }

            // When ShowAsPopup is set, this method neither switches mode nor creates or selects a
            // tab.
            if (!e.ShowAsPopup)
            {
                UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.SwitchActiveMode", this, new SwitchActiveModeEventArgs(SwitchActiveModeEventArgs.Mode.Forms));

                // Only docked tabs are searched, so a form that is open in a popup window gets a
                // second view as a new tab.
                var dockItem = this.GetFormIfOpen(e.FormCopyAddress);
                if (dockItem != null)
                {
                    dockItem.IsSelected = true;
                    dockItem.IsTabSelected = true;
                    var wpfView = dockItem.Content as WpfFormView;
                    if (wpfView != null)
                    {
                        // Moves focus to the requested field in the already open view instead of
                        // rebuilding it.
                        wpfView.SetActiveFieldElementFocus(e.FieldIndex, e.ElementIndex);
                    }
                }
                else
                {
                    UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.Progress", this, new ProgressEventArgs("openforms", "Generating Form Image..."));

                    // Every request event of the view is routed back to this controller, the same
                    // wiring ShowItemization uses.
                    var wpfView = new WpfFormView(e.FormCopyAddress, e.FieldIndex, e.ElementIndex, myRenderModel, myInteractionModel, e.DisplayName);
                    wpfView.ShowAddressToolTips = this.ShowAddressToolTips;
                    wpfView.RequestDisplayForm += wpfView_RequestDisplayForm;
                    wpfView.RequestDisplayItemization += wpfView_RequestDisplayItemization;
                    wpfView.RequestNextFormError += wpfView_RequestNextFormError;
                    wpfView.RequestPreviousFormError += wpfView_RequestPreviousFormError;
                    wpfView.RequestDisplayHelp += display_RequestHelp;
                    wpfView.RequestCloseForm += wpfView_RequestCloseForm;
                    wpfView.RequestRemoveForm += wpfView_RequestRemoveForm;
                    wpfView.RequestPrintForm += wpfView_RequestPrintForm;
                    wpfView.RequestLinkForm += wpfView_RequestLinkForm;
                    wpfView.RequestNextFormField += wpfView_RequestNextFormField;

                    DockManagerItem newDockItem = new DockManagerItem();
                    newDockItem.IsDragEnabled = this.IsDockDragEnabled;

                    newDockItem.Header = e.DisplayName;
                    newDockItem.Content = wpfView;
                    // The index equals the tab count before the add, so the new tab is placed
                    // last; for example, with three tabs the new one gets index 3.
                    newDockItem.TabItemIndex = myDockManager.DockContainer.Items.Count;
                    newDockItem.Key = e.FormCopyAddress;
                    // newItem_Selected clears the selection of the other tabs and records history,
                    // which keeps exactly one tab marked selected.
                    newDockItem.Selected += newItem_Selected;
                    newDockItem.IsSelected = true;
                    newDockItem.IsTabSelected = true;
                    myDockManager.DockContainer.Items.Add(newDockItem);
                    // Refreshes the error list so that it includes the newly opened copy.
                    this.TaxForms_RefreshFormErrors(this, null);
                }
            }
        }

        /// <summary>
        /// Creates a copy linked to the field given by the event, using the dynamic link template.
        /// A created copy is not displayed here; only a null Copy leads to the choice dialog.
        /// </summary>
        internal void wpfView_RequestLinkForm(object sender, FormsDisplayEventArgs e)
        {
            try
            {
                var createContainerContext = new CreateContainerCopyContext(myTaxDataModelService.ActiveTaxReturnProject);
                createContainerContext.ContainerTemplateId = e.DynamicLinkFormTemplateAddress;
                createContainerContext.DynamicLinkAddress = new ValueAddress();
                createContainerContext.DynamicLinkAddress.CopyAddress = e.FormCopyAddress;
                createContainerContext.DynamicLinkAddress.FieldIndex = e.FieldIndex;
                createContainerContext.DynamicLinkAddress.ElementIndex = e.ElementIndex;
                createContainerContext = myTaxDataModelService.CreateContainerCopy(createContainerContext);

                if (createContainerContext.Copy == null)
                {
                    // Choice was made; display choice menu
                    AddFormNavigationWindow formWindow = new AddFormNavigationWindow()
                    {
                        ViewModel = { ContainerCopyContext = createContainerContext }
                    };
                    WpfDialogPromptProxy prompt = new WpfDialogPromptProxy(formWindow);
                    ServiceMediator.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.Kernel.ServiceCommands.DialogPrompt", prompt, new EventArgs());
                }
            }
            catch (ServiceOperationException exception)
            {
                // Service failures are logged, not rethrown, so a failed link leaves the UI
                // unchanged.
                Logger.Instance().Error(exception); 
            }
        }

        /// <summary>
        /// Makes the selected tab's copy the active context in the data model, then syncs the open
        /// forms list and the error list to it. A null item throws, and an item with an empty key
        /// is ignored.
        /// </summary>
        private void SetActiveFormContext(DockManagerItem selectedItem)
        {
            if (selectedItem == null)
            {
                throw new ArgumentNullException("selectedItem");
            }

            string selectedAddress = selectedItem.Key;

            if (string.IsNullOrEmpty(selectedAddress))
            {
                return;
            }

            // A new context holding only the copy address replaces the whole active context; no
            // field or element index is carried over.
            TaxReturnContext taxContext = new TaxReturnContext();
            taxContext.ActiveFormFieldAddress = new ValueAddress();
            taxContext.ActiveFormFieldAddress.CopyAddress = selectedAddress;
            myTaxDataModelService.ActiveTaxReturnContext = taxContext;

            ((OpenFormsView)this.OpenFormsControl).ViewModel.SetActiveCopyContext(taxContext.ActiveFormFieldAddress);

            // Update the error list to match the new active form
            if (this.FormErrorView != null)
            {
                // Reassigned only when the copy differs, so a field already selected inside the
                // same copy stays selected.
                if (this.FormErrorView.ViewModel.SelectedFormField == null ||
                    this.FormErrorView.ViewModel.SelectedFormField.CopyAddress != taxContext.ActiveFormFieldAddress.CopyAddress)
                {
                    this.FormErrorView.ViewModel.SelectedFormField = taxContext.ActiveFormFieldAddress;
                }
            }
        }

        /// <summary>
        /// Handler for a tab's Selected event. If the sender is not a DockManagerItem,
        /// SetActiveFormContext receives null and throws ArgumentNullException.
        /// </summary>
        private void newItem_Selected(object sender, RoutedEventArgs e)
        {
            var newDockItem = sender as DockManagerItem;
            if (newDockItem != null)
            {
                foreach (DockManagerItem item in myDockManager.DockContainer.Items)
                {
                    if (item != newDockItem)
                    {
                        item.IsTabSelected = false;
                        item.IsSelected = false;
                    }
                }
                // History records the tab order by selection, so that closing a tab can return to
                // the previously used one.
                historyFormsOpened.AddToHistory(newDockItem.Key);
            }
            this.SetActiveFormContext(newDockItem);
        }

        internal void wpfView_RequestPrintForm(object sender, EventArgs e)
        {
            // Trial users get the purchase dialog instead of printing.
            if (Ioc.Resolve<IEntitlementService>().IsTrial())
            {
                Ioc.Resolve<IEntitlementPurchase>().InvokePurchaseDialog(new TrialItem());
                return;
            }

            UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.PrintTaxReturn", this, new PrintTaxReturnEventArgs());
        }

        /// <summary>
        /// Removes the copy from the return; CloseForm also clears history after a successful
        /// removal, and the extra history call covers removals that fail.
        /// </summary>
        internal void wpfView_RequestRemoveForm(object sender, FormsDisplayEventArgs e)
        {
            RemoveForm(e.FormCopyAddress);
            // if a form is removed, we will remove it from the history too
            historyFormsOpened.RemoveFromHistory(e.FormCopyAddress);
        }

        /// <summary>
        /// Closes the tab or popup for the copy without removing data. If no tabs remain, it
        /// switches to interview mode synchronously before reselection.
        /// </summary>
        internal void wpfView_RequestCloseForm(object sender, FormsDisplayEventArgs e)
        {
            CloseForm(e.FormCopyAddress);
            if (myDockManager != null)
            {              
                if (myDockManager.DockContainer.Items.Count == 0)
                {
                    UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.SwitchActiveMode", this, new SwitchActiveModeEventArgs(SwitchActiveModeEventArgs.Mode.Interview));
                }
            }
            SetSelectedTabToNextIfAny();
        }


        /// <summary>
        /// If there are any open tabs and focus is elsewhere,  
        /// find the tab that was active when the form mode opened and
        /// set the focus to it, will show floating popups as well.
        /// </summary>
        private void SetSelectedTabToNextIfAny()
        {          
            // Returns early when there are no tabs or when some tab is already selected;
            // ActiveFormAddress is empty only when no tab carries a selection flag.
            if (myDockManager != null)
            {
                if (myDockManager.DockContainer.Items.Count < 1)
                {
                    return;
                }
                if (this.ActiveFormAddress != "")
                {
                    return;
                }

                // Only the tab whose key equals the newest history entry is selected. If that form
                // is no longer docked, nothing is selected.
                foreach (DockManagerItem item in myDockManager.DockContainer.Items)
                {
                    if (item.Key == this.historyFormsOpened.GetTheLastFormInHistory())
                    {
                        item.IsSelected = true;
                        item.IsTabSelected = true;
                        return;
                    }
                }
            }                                                                 
        }

        /// <summary>
        /// Closes every UI reference to one copy: it notifies the forms service if one is
        /// registered, then disposes and removes the matching tab and popup, then drops the address
        /// from history.
        /// </summary>
        private void CloseForm(string formAddress)
        {
            // TryResolve allows running without a forms service, and the notice is sent even when
            // the dock manager is missing.
            var formsService = Ioc.TryResolve<IFormsService>();
            if (formsService != null)
            {
                formsService.CloseForm(formAddress);
            }

            if (myDockManager == null)
            {
                System.Diagnostics.Debug.Assert(false, "exptecting the dock manager not to be null");
                return;
            }

            // Update the error list containing the to-be-deleted form if needed
            if (this.FormErrorView != null)
            {
                // The selected error field is cleared unconditionally, even when the closed copy
                // was not the one it pointed at.
                this.FormErrorView.ViewModel.SelectedFormField = null;
            }

            foreach (DockManagerItem item in myDockManager.DockContainer.Items)
            {
                if (item.Key == formAddress)
                {
                    var wpfView = item.Content as WpfFormView;
                    if (wpfView != null)
                    {
                        wpfView.Dispose();
                    }
                    // The collection is changed during enumeration, so the break right after
                    // Remove is what keeps the foreach from resuming over a modified list.
                    myDockManager.DockContainer.Items.Remove(item);
                    break;
                }
            }

            foreach (Window wnd in myDockManager.DockContainer.PopupItems)
            {
                var item = wnd.Content as DockManagerItem;
                if (item != null && item.Key == formAddress)
                {
                    var wpfView = item.Content as WpfFormView;
                    if (wpfView != null)
                    {
                        wpfView.Dispose();
                    }
                    // Only the first popup with this key is closed; the break keeps enumeration
                    // from continuing after the window is closed.
                    wnd.Close();
                    break;
                }
            }

            this.historyFormsOpened.RemoveFromHistory(formAddress);
        }

        /// <summary>
        /// Searches docked tabs only, not popups, and expects the dock manager to exist.
        /// </summary>
        private DockManagerItem GetFormIfOpen(string formAddress)
        {
            foreach (DockManagerItem item in myDockManager.DockContainer.Items)
            {
                if (item.Key == formAddress)
                {
                    return item;
                }
            }
            return null;
        }

        private void wpfView_RequestDisplayForm(object sender, FormsDisplayEventArgs e)
        {
            this.ShowForm(this, e, null);
        }

        internal void wpfView_RequestNextFormError(object sender, FormsDisplayEventArgs e)
        {
           // Moves to the next field in error, delegating to RequestFormError with the forward
           // direction.
           RequestFormError(true, e);
        }

        internal void wpfView_RequestPreviousFormError(object sender, FormsDisplayEventArgs e)
        {
            RequestFormError(false, e);
        }

        /// <summary>
        /// Finds the next or previous field in error and shows it through ShowForm. It acts only if
        /// the copy in the event is open as a tab; otherwise nothing happens.
        /// </summary>
        internal void RequestFormError(bool bForward, FormsDisplayEventArgs e)
        {
            // GetFieldInDirection takes 0 for forward and 1 for backward.
            int dir = bForward ? 0 : 1;
            DockManagerItem dockItem = GetFormIfOpen(e.FormCopyAddress);
            if (dockItem != null)
            {
                WpfFormView wpfView = dockItem.Content as WpfFormView;
                if (wpfView != null)
                {
                    // First check current form after the selected field
                    FieldDescriptor curField = new FieldDescriptor();
                    curField.FormAddress = e.FormCopyAddress;
                    curField.FieldIndex = e.FieldIndex;
                    curField.ElementIndex = e.ElementIndex;
                    // Searches the current copy from the current field onward before looking at
                    // other copies.
                    FieldDescriptor field = wpfView.InteractionModel.GetFieldInDirection(e.FormCopyAddress, curField, dir, true, false);
                    if (field == null)
                    {
                        // Search the rest of this form until we find one
                        FieldDescriptor errorField = ((OpenFormsView)this.OpenFormsControl).ViewModel.FindNextCopyWithErrors(curField, false, bForward);
                        if (errorField == null)
                        {
                            errorField = ((OpenFormsView)this.OpenFormsControl).ViewModel.FindNextCopyWithErrors(curField, true, bForward);
                        }
                        if (errorField != null)
                        {
                            // In the copy that was found, the first erroring field in the given
                            // direction is looked up. If there is none, an empty descriptor still
                            // carries that copy's address, so the copy opens with default indices.
                            field = wpfView.InteractionModel.GetFieldInDirection(errorField.FormAddress, errorField, dir, true, false);
                            if (field == null)
                                field = new FieldDescriptor();
                            field.FormAddress = errorField.FormAddress;
                        }
                        else
                        {
                            // This really shouldn't be happening, but leave it as a fallback
                            field = wpfView.InteractionModel.GetFieldInDirection(e.FormCopyAddress, curField, dir, true, true);
                        }
                    }
                    if (field != null)
                    {
                        e.ElementIndex = field.ElementIndex;
                        e.FieldIndex = field.FieldIndex;
                        // An empty address in the result falls back to the current copy, so
                        // ShowForm reselects the open tab and moves focus.
                        e.FormCopyAddress = string.IsNullOrEmpty(field.FormAddress) ? curField.FormAddress : field.FormAddress;
                        ShowForm(this, e, null);
                    }
                }
            }
        }

        /// <summary>
        /// Points the error list at the field named by the event, including its IsInError flag.
        /// </summary>
        internal void wpfView_RequestNextFormField(object sender, FormsDisplayEventArgs e)
        {
            if (this.FormErrorView != null)
            {
                ValueAddress valueAddress = new ValueAddress();
                valueAddress.CopyAddress = e.FormCopyAddress;
                valueAddress.FieldIndex = e.FieldIndex;
                valueAddress.ElementIndex = e.ElementIndex;
                valueAddress.IsInError = e.IsInError;
                this.FormErrorView.ViewModel.SelectedFormField = valueAddress;
            }
        }

        internal void wpfView_RequestDisplayItemization(object sender, ItemizationDisplayEventArgs e)
        {
            // The service turns the request into complete display data; a null result or empty
            // address means nothing is shown.
            ItemizationDisplayEventArgs itemEvent = myTaxDataModelService.CreateItemization(e);
            if (itemEvent != null && !string.IsNullOrEmpty(itemEvent.FormAddress))
            {
                ShowItemization(itemEvent);
            }
        }

        private void Presenter_BackToInterview(object sender, EventArgs e)
        {
            // Asks the mediator to return to interview mode, passing the original sender through.
            UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.SwitchActiveMode", sender, new SwitchActiveModeEventArgs(SwitchActiveModeEventArgs.Mode.Interview));
        }

        private void myTaxDataModelService_GroupCopyRemoved(object sender, GroupCopyEventArgs e)
        {
            // Closes every form whose key contains the removed group copy's address.
            CloseWpfForms(e.Copy.Address);
        }

        /// <summary>
        /// Close any open UI connected to the forms.
        /// </summary>
        private void CloseAllForms()
        {
            // A null group id makes CloseWpfForms close every tab and popup.
            CloseWpfForms(null);
        }

        private void CloseWpfForms(string groupCopyId)
        {
            if (myDockManager != null)
            {
                // Iterates backwards because CloseForm removes items from this collection; walking
                // from the end keeps the remaining indices valid.
                for (int i = myDockManager.DockContainer.Items.Count - 1; i >= 0; i--)
                {
                    var item = myDockManager.DockContainer.Items[i] as DockManagerItem;
                    if (item != null)
                    {
                        if (string.IsNullOrEmpty(groupCopyId))
                        {
                            CloseForm(item.Key);
                        }
                        else if (item.Key.Contains(groupCopyId))
                        {
                            CloseForm(item.Key);
                        }
                    }
                }

                // Popups are handled in a second pass, with the same backward order and the same
                // matching rule as tabs.
                for (int i = myDockManager.DockContainer.PopupItems.Count - 1; i >= 0; i--)
                {
                    Window wnd = myDockManager.DockContainer.PopupItems[i];
                    if (wnd != null)
                    {
                        var item = wnd.Content as DockManagerItem;
                        if (item != null)
                        {
                            if (string.IsNullOrEmpty(groupCopyId))
                            {
                                CloseForm(item.Key);
                            }
                            else if (item.Key.Contains(groupCopyId))
                            {
                                CloseForm(item.Key);
                            }
                        }
                    }
                }
            }
        }

        public void ShowItemization(ItemizationDisplayEventArgs e)
        {
            // Uses the models stored by StartOpenForms, which are null if no models were ever
            // supplied.
            this.ShowItemization(e, myRenderModel, myInteractionModel);
        }

        /// <summary>
        /// Builds a form view for an itemization and shows it modally in an ItemizationWindow
        /// through the DialogPrompt command. The view is not added to the dock manager, so
        /// CloseForm and the tab history never see it.
        /// </summary>
        public void ShowItemization(ItemizationDisplayEventArgs e, IFormRenderModel renderModel, IFormInteractionModel interactionModel)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // An empty address throws ArgumentNullException, reported under the name
            // "e.FormAddress".
            if (string.IsNullOrEmpty(e.FormAddress))
            {
                throw new ArgumentNullException("e.FormAddress");
            }

            WpfFormView wpfView = new WpfFormView(e.FormAddress, e.FieldIndex, e.ElementIndex, renderModel, interactionModel, "Supporting Details");
            // Itemization is turned off inside the itemization view itself, and the default zoom
            // is used.
            wpfView.FormCommandsVM.AllowItemization = false;
            wpfView.ViewModel.UseDefaultZoom = true;
            wpfView.ShowAddressToolTips = this.ShowAddressToolTips;
            wpfView.RequestDisplayForm += wpfView_RequestDisplayForm;
            wpfView.RequestDisplayItemization += wpfView_RequestDisplayItemization;
            wpfView.RequestNextFormError += wpfView_RequestNextFormError;
            wpfView.RequestPreviousFormError += wpfView_RequestPreviousFormError;
            wpfView.RequestDisplayHelp += display_RequestHelp;
            wpfView.RequestCloseForm += wpfView_RequestCloseForm;
            wpfView.RequestRemoveForm += wpfView_RequestRemoveForm;
            wpfView.RequestPrintForm += wpfView_RequestPrintForm;
            wpfView.RequestLinkForm += wpfView_RequestLinkForm;
            wpfView.RequestNextFormField += wpfView_RequestNextFormField;

            // Hide bottom bar
            wpfView.ShowBottomBar = false;
            wpfView.SetFocusFirstTextBox = true;

            // The window shares the view's EstimateCommand, and its own help and print requests go
            // to the same handlers the form view uses.
            ItemizationWindow iw = new ItemizationWindow(e.FormAddress, interactionModel, wpfView.FormCommandsVM.EstimateCommand);
            iw.ContentPanel.Child = wpfView;
            iw.ViewModel.RequestItemizationHelp += display_RequestHelp;
            iw.ViewModel.RequestPrintItemization += wpfView_RequestPrintForm;
            wpfView.FieldContextMenu = wpfView.FormCommandsVM.ItemizationContextMenu;
            // The itemization context menu binds to the window's view model, so its commands act
            // on the window and not on the form view.
            wpfView.FieldContextMenu.DataContext = iw.ViewModel;

            WpfDialogPromptProxy prompt = new WpfDialogPromptProxy(iw);
            UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.DialogPrompt", prompt, new EventArgs());
        }

        internal void display_RequestHelp(object sender, DisplayHelpEventArgs e)
        {
            // Passes the event's help type, screen id, popup flag and forms-mode flag straight to
            // the help service.
            HelpService.Instance.DisplayHelp(e.Type, e.ScreenId, e.PopupHelp, e.IsFormsMode);
        }

        public void OpenAnyForm(TaxReturnProject activeTaxReturn)
        {
            // Shown modally; a chosen form goes through Presenter_ShowForm and is displayed
            // asynchronously.
            OpenAnyFormWindow anyFormWindow = new OpenAnyFormWindow();
            anyFormWindow.ViewModel.ShowForm += new EventHandler<FormsDisplayEventArgs>(Presenter_ShowForm);
            anyFormWindow.ShowDialog();
        }

        public void ShowCalculator(System.Windows.Forms.IWin32Window parentWindow)
        {
            // Creates the calculator only when none is open; a call while one exists does nothing.
            if (ttCalculator == null)
            {
                ttCalculator = new CalculatorView();
                if (Application.Current != null) 
                {
                    // Owned by the main window when an Application exists, so it stays with that
                    // window.
                    ttCalculator.Owner = Application.Current.MainWindow;
                }
                ttCalculator.DataContext = new CalculatorViewModel();
                ttCalculator.Closed += new EventHandler(myCalculator_FormClosed);
                ttCalculator.Show();
            }
        }
        /// <summary>
        /// Detaches the handler and clears the reference so the next ShowCalculator builds a new
        /// window.
        /// </summary>
        private void myCalculator_FormClosed(object sender, EventArgs e)
        {
            ttCalculator.Closed -= new EventHandler(myCalculator_FormClosed);
            ttCalculator = null;
        }

        public void HideCalculator()
        {
            if (ttCalculator != null)
            {
                // Hides the window without clearing the reference.
                ttCalculator.Hide();
            }
        }

        public bool IsDockDragEnabled
        {
            get { return myIsDockDragEnabled; }
            // Stores the flag and applies it to the existing tabs; ShowForm reads it when it
            // creates new tabs.
            set
            {
                myIsDockDragEnabled = value;
                if (myDockManager != null && myDockManager.DockContainer != null)
                {
                    foreach (DockManagerItem docItem in myDockManager.DockContainer.Items)
                    {
                        docItem.IsDragEnabled = this.IsDockDragEnabled;
                    }
                }
            }
        }

        /// <summary>
        /// Gets weather the activeTaxReturn supports a TaxSummary
        /// </summary>
        public bool SupportsTaxSummary
        {
            // The template feature flag decides, except for a state formset, which also needs a
            // non-empty state summary form address. For example, a supporting template on a state
            // formset with no summary form gives false.
            get 
            {
                bool supports = false;
                TaxReturnContext context = myTaxDataModelService.ActiveTaxReturnContext;
                if (context != null && context.ActiveGroupTemplate != null)
                {
                    bool templateSupportsFeature = context.ActiveGroupTemplate.SupportsFeature(GroupTemplate.Feature.TaxSummary);

                    if (templateSupportsFeature && !myTaxDataModelService.IsActiveFormsetFederal)
                    {
                        // do not conider this a state tax summary if there is no tax summary
                        supports = !string.IsNullOrEmpty(TaxForms.Instance.FormsAccessor.Forms.GetStateTaxSummaryForm());
                    }
                    else
                    {
                        supports = templateSupportsFeature;
                    }
                }

                return supports;
            }
        }

        /// <summary>
        /// Gets weather the activeTaxReturn supports a TaxHistory
        /// </summary>
        public bool SupportsTaxHistory
        {
            get
            {
                TaxReturnContext context = myTaxDataModelService.ActiveTaxReturnContext;
                if (context != null && context.ActiveGroupTemplate != null)
                {
                    // Either the tax history feature or the state filing status history feature is
                    // enough.
                    if (context.ActiveGroupTemplate.SupportsFeature(GroupTemplate.Feature.TaxHistory) ||
                        context.ActiveGroupTemplate.SupportsFeature(GroupTemplate.Feature.StateFilingStatusHistory))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Weather Tax Data button has to be enabled for the current SIK.
        /// </summary>
        public bool EnableTaxData
        {
            get
            {
                TaxReturnContext context = myTaxDataModelService.ActiveTaxReturnContext;
                bool isEnable = false;
                // On Windows if agencey scope is Federal or Federal + State only
                if (context != null && context.ActiveGroupTemplate != null)
                {
                    // Tests the Federal bit of AgencyScope, so a scope that combines Federal with
                    // other bits also enables the button; without an active template the result is
                    // false.
                    if (((int)context.ActiveGroupTemplate.AgencyScope & (int)GroupTemplate.AgencyScopeType.Federal) ==
                        (int)GroupTemplate.AgencyScopeType.Federal)
                    {
                        isEnable = true;
                    }
                    else
                    {
                        isEnable = false;
                    }
                }
                return isEnable;
            }
        }
   
        /// <summary>
        /// Gets whether the favorites and search features are supported for this form.
        /// </summary>
        public bool SupportsSearch
        {
            get
            {
                TaxReturnContext context = myTaxDataModelService.ActiveTaxReturnContext;
                // False when there is no active context or template.
                return (context != null) && (context.ActiveGroupTemplate != null) &&
                        context.ActiveGroupTemplate.SupportsFeature(GroupTemplate.Feature.TopicSearch);
            }
        }

        /// <summary>
        /// Prompt the user with the Tax History button.
        /// </summary>
        /// <returns></returns>
        public bool ShowTaxHistory()
        {
            // Read on each call, so a change to the configuration takes effect the next time the
            // history opens.
            bool shouldUseLegacyTaxForm = ((IBaseImmutableConfiguration)ConfigManager.GetConfiguration(ConfigConst.WntaConfiguration)).GetBoolean(ConfigKey.ShouldUseLegacyTaxForm, false);

            if (SupportsTaxHistory)
            {
                 WpfFormView wpfView = null; 

                // Only the legacy mode builds a rendered history form; otherwise TaxHistoryView
                // receives a null view.
                if(shouldUseLegacyTaxForm)
                {
                    wpfView = new WpfFormView(TaxForms.Instance.FormsAccessor.Forms.GetTaxHistoryForm(), 0, 0, null, null, "");
                    wpfView.ShowBottomBar = false;
                    wpfView.ShowAddressToolTips = false;
                    wpfView.RequestDisplayItemization += wpfView_RequestDisplayItemization;
                    wpfView.RequestDisplayHelp += display_RequestHelp;
                }
                 
                WpfDialogPromptProxy prompt = new WpfDialogPromptProxy(new TaxHistoryView(Intuit.Dalvevik.Quaroria.Service.Forms.TaxForms.Instance.TaxHistory, shouldUseLegacyTaxForm, wpfView));
                UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.DialogPrompt", prompt, new EventArgs());
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prompt the user with the Tax Summary button.
        /// </summary>
        /// <returns></returns>
        public bool ShowTaxSummary()
        {
            // Returns true whenever the summary is supported, after publishing the dialog; false
            // means nothing was shown.
            if (SupportsTaxSummary && myTaxDataModelService != null)
            {
                Window window = null;
                // For Federal Forms, we wil use a WPF View instead.
                if (myTaxDataModelService.IsActiveFormsetFederal)
                {
                    // A federal formset uses TaxSummaryView, while a state formset renders the
                    // state summary form inside StateTaxSummaryView and sends a metric.
                    window = new TaxSummaryView();
                }
                else
                {
                    //Send metrics for existence of this view
                    SendTaxSummaryViewMetrics();

                    // A rendered form
                    WpfFormView wpfView = new WpfFormView(TaxForms.Instance.FormsAccessor.Forms.GetStateTaxSummaryForm(), 0, 0, null, null, "");
                    wpfView.ShowBottomBar = false;
                    wpfView.ViewModel.UseDefaultZoom = true;
                    
                    // A modified version of Federal Tax Summary Form
                    window = new StateTaxSummaryView() { ContentPanel = { Child = wpfView } };
                }

                if (window != null)
                {
                    WpfDialogPromptProxy prompt = new WpfDialogPromptProxy(window);

                    UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.DialogPrompt", prompt, new EventArgs());
                }

                return true;
            }
            return false;
        }

        internal void SendTaxSummaryViewMetrics()
        {
            // Publishes a fixed metric saying that a state tax summary view was opened.
            Dictionary<String, String> parameters = new Dictionary<String, String>(); 
            parameters["TaxSummaryView"] = "Tax Summary WPF View"; 
            parameters["FormsetType"] = "State"; 

            ServiceMediator.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", this, 
                new MetricsAggregatorEventArgs("TaxSummaryView", parameters));
        }

        /// <summary>
        /// Weather the Form Error List is expanded or collapsed
        /// </summary>
        public bool IsFormErrorViewVisible
        {
            get
            {
                // Reading FormErrorView creates the view if needed, so the getter reflects the
                // IsExpanded state of that view.
                bool isFormErrorViewVisible = false;
                if (this.FormErrorView != null)
                {
                    isFormErrorViewVisible = this.FormErrorView.ViewModel.IsExpanded;
                }
                return isFormErrorViewVisible;
            }
            set
            {
                // The command is published only on a real change, so setting the same value twice
                // raises no command.
                if (this.FormErrorView != null && this.FormErrorView.ViewModel.IsExpanded != value)
                {
                    this.FormErrorView.ViewModel.IsExpanded = value;
                    UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.ShowFormErrorView", this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Show the dialog box containing a list of all form errors for all forms
        /// </summary>
        public void ShowAllFormErrorsDialog(System.Windows.Forms.IWin32Window parentWindow)
        {
            // Reuses an existing error window by activating it; otherwise it creates one whose
            // form links go through Presenter_ShowForm.
            var formErrorWindow = Application.Current == null ? null : Application.Current.Windows.OfType<FormErrorWindow>().FirstOrDefault();
            if (formErrorWindow == null)
            {
                formErrorWindow = new FormErrorWindow(TaxForms.Instance);
                formErrorWindow.ViewModel.ShowForm += new EventHandler<FormsDisplayEventArgs>(Presenter_ShowForm);
                formErrorWindow.Show();
            }
            else
            {
                formErrorWindow.Activate();
            }
        }

        /// <summary>
        /// Disposes the open forms view's model and drops the control, so the next OpenFormsControl
        /// read creates a new one.
        /// </summary>
        private void DisposeOpenFormsControl(object sender, EventArgs args)
        {
            if (myOpenFormsControl != null)
            {
                if (((OpenFormsView)myOpenFormsControl).ViewModel != null)
                {
                    ((OpenFormsView)myOpenFormsControl).ViewModel.Dispose();
                }
                if ((myOpenFormsControl.DataContext as OpenFormsViewModel) != null)
                {
                    (myOpenFormsControl.DataContext as OpenFormsViewModel).Dispose();
                }
                // Clearing DataContext and Content detaches the view from its model before the
                // reference is dropped.
                myOpenFormsControl.DataContext = null;
                myOpenFormsControl.Content = null;
                myOpenFormsControl = null;
            }
        }

        /// <summary>
        /// Removes the error view and the dock manager from the display workspace and clears all
        /// three references. Later calls that need the dock manager return early or assert until
        /// StartOpenForms runs again.
        /// </summary>
        private void DisposeFormsDisplayControl(object sender, EventArgs args)
        {
            if (myFormDisplayWorkspace != null)
            {
                if (this.FormErrorView != null)
                {
                    myFormDisplayWorkspace.Children.Remove(this.FormErrorView);
                    this.FormErrorView.Content = null;
                    // Setting this to null lets the lazy getter create a fresh error view on its
                    // next read.
                    this.FormErrorView = null;
                }
                if (myDockManager != null)
                {
                    myFormDisplayWorkspace.Children.Remove(myDockManager);
                    myDockManager.Content = null;
                    myDockManager = null;
                }
                myFormDisplayWorkspace.DataContext = null;
                myFormDisplayWorkspace = null;
            }
        }

        /// <summary>
        /// The workspace reference is cleared only inside the Children check, together with the
        /// clearing of its children.
        /// </summary>
        private void DisposeOpenFormsWorkspace()
        {
            if (myOpenFormsWorkspace != null)
            {
                if (myOpenFormsWorkspace.Children != null)
                {
                    myOpenFormsWorkspace.Children.Clear();
                    myOpenFormsWorkspace = null;
                }
            }
        }

        /// <summary>
        /// Created lazily. Its form picks go through Presenter_ShowForm, and its error button
        /// toggles IsFormErrorViewVisible.
        /// </summary>
        private UserControl OpenFormsControl
        {
            get
            {
                if (myOpenFormsControl == null)
                {
                    myOpenFormsControl = new OpenFormsView();
                    ((OpenFormsView)myOpenFormsControl).ViewModel.ShowForm += new EventHandler<FormsDisplayEventArgs>(Presenter_ShowForm);
                    ((OpenFormsView)myOpenFormsControl).ViewModel.ShowFormErrors += (c, e) =>
                    {
                        this.IsFormErrorViewVisible = !this.IsFormErrorViewVisible;
                    };
                }
                return myOpenFormsControl;
            }
        }

        /// <summary>
        /// Created lazily on first read, and again after DisposeFormsDisplayControl has cleared it,
        /// so reads never return null.
        /// </summary>
        internal FormErrorView FormErrorView
        {
            get
            {
                if (myFormErrorView == null)
                {
                    myFormErrorView = new FormErrorView(TaxForms.Instance);
                    // The error list's next and previous buttons reuse the same navigation as the
                    // form views.
                    myFormErrorView.ViewModel.RequestNextFormError += wpfView_RequestNextFormError;
                    myFormErrorView.ViewModel.RequestPreviousFormError += wpfView_RequestPreviousFormError;
                }
                return myFormErrorView;
            }
            private set
            {
                myFormErrorView = value;
            }
        }

        /// <summary>
        /// Handler for the ShowFormAsync event. ShowForm is queued on the dock manager's
        /// dispatcher, and only when the dock manager exists.
        /// </summary>
        private void ShowFormAsyncHandler(object sender, EventArgs ea)
        {
            var e = ea as FormsDisplayEventArgs;
            if (e != null)
            {
                if (myDockManager != null)
                {
                    myDockManager.Dispatcher.BeginInvoke((Action)(() => { ShowForm(sender, e, null); }));
                }
                // FormID is computed from the address as it stands now, before the queued ShowForm
                // may fill in an empty address.
                e.FormID = TaxForms.Instance.GetFormId(e.FormCopyAddress);
            }
            // Published even when the event data is not a FormsDisplayEventArgs, in which case
            // null is passed on.
            UseCaseMeditor.EventMediator.AsyncPublish("Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.TaxFormNavigatedEvent", sender, e);
        }

        internal void Presenter_ShowForm(object sender, FormsDisplayEventArgs e)
        {
            // Views and dialogs raise this instead of calling ShowForm directly, so display
            // happens later through ShowFormAsyncHandler.
            UseCaseMeditor.EventMediator.AsyncPublish("Intuit.Dalvevik.Quaroria.UseCase.Commands.ShowFormAsync", sender, e);
        }

        private object CloseTaxReturnHandler(object sender, EventArgs ea)
        {
            // Closing the return ends forms mode, and the save timer is stopped as well; the null
            // return is the command result.
            StopOpenForms();

            // Conclude 'Time spent without save' tracking.
            PerformanceTracking.Stop("Time Spent Without Save");
            
            return null;
        }

        private void ShowItemizationDisplayHandler(object sender, EventArgs ea)
        {
            var e = ea as ItemizationDisplayEventArgs;
            if (e != null)
            {
                // Same flow as wpfView_RequestDisplayItemization, but it is triggered by a service
                // event.
                var itemEvent = myTaxDataModelService.CreateItemization(e);
                if (itemEvent != null && !string.IsNullOrEmpty(itemEvent.FormAddress))
                {
                    ShowItemization(itemEvent);
                }
            }
        }

        private void ShowFuegoItemizationDisplayHandler(object sender, EventArgs ea)
        {
            FuegoItemizationDisplayEventArgs e = ea as FuegoItemizationDisplayEventArgs;
            if (e != null)
            {
                ItemizationDisplayEventArgs itemEvent = myTaxDataModelService.CreateFuegoItemization(e);
                if (itemEvent != null && !string.IsNullOrEmpty(itemEvent.FormAddress))
                {
                    // Runs ShowItemization synchronously on the application's dispatcher at Send
                    // priority. The analytics below are sent only after the modal dialog has been
                    // published.
                    System.Windows.Application.Current.Dispatcher.Invoke
                        (
                        new System.Action(() =>
                        {
                            ShowItemization(itemEvent);
                        }),
                        DispatcherPriority.Send
                    );

                    //Kick off Replatforming analytics
                    ContingencyController.SendMetrics(new DesktopReplatformingItemizationInvoked() { TopicName = WebPlayerContainerVM.CurrentTopic, ItemizedBinding = e.TkeBinding}, true);
                }
            }
        }

        internal void RequestLinkHandler(object sender, EventArgs ea)
        {
            // Events that are not FormsDisplayEventArgs are ignored.
            var e = ea as FormsDisplayEventArgs;
            if (e != null)
            {
                wpfView_RequestLinkForm(sender, e);
            }
        }

        /// <summary>
        /// Returns the Active Form Name
        /// </summary>
        /// <returns></returns>
        public string ActiveFormName
        {
            // Header of the first tab marked selected by either flag; a non-string header or no
            // selection gives an empty string.
            get
            {
                if (myDockManager != null)
                {
                    foreach (DockManagerItem item in myDockManager.DockContainer.Items)
                    {
                        if (item.IsSelected || item.IsTabSelected)
                        {
                            return item.Header is string ? (item.Header as string) : string.Empty;
                        }
                    }
                }
                return string.Empty;
            }
        }

        public string ActiveFormAddress
        {
            // Returns the first selected tab's key, or an empty string when there is no dock
            // manager, no selection or a null key; SetSelectedTabToNextIfAny relies on that empty
            // string.
            get 
            {
                if (myDockManager != null)
                {
                    foreach (DockManagerItem item in myDockManager.DockContainer.Items)
                    {
                        if (item.IsSelected || item.IsTabSelected)
                        {
                            return item.Key != null ? item.Key : string.Empty;
                        }
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Removes the currently selected form from the return
        /// </summary>
        public void RemoveForm()
        {
            // Does nothing when no tab is selected.
            if (!string.IsNullOrEmpty(this.ActiveFormAddress))
            {
                RemoveForm(this.ActiveFormAddress);
            }
        }

        /// <summary>
        /// True after ShowForm runs and false after StopOpenForms; ContainerCopyRemoved and
        /// ShowMyTaxDataView read it.
        /// </summary>
        private bool FormsModeActive
        {
            get;
            set;
        }

        /// <summary>
        /// Remove the selected form from the return
        /// </summary>
        /// <param name="formAddress"></param>
        /// <returns></returns>
        public bool RemoveForm(string formAddress)
        {
            // If there is no currently selected form, just abort
            if (string.IsNullOrEmpty(formAddress))
            {
                // Returns false without touching the data model or the UI.
                return false;
            }

            // Remove the current form copy from the tax return
            var removeContext = new RemoveContainerCopyContext(myTaxDataModelService.ActiveTaxReturnProject);
            removeContext.ContainerFormAddress = formAddress;
            // The UI is closed only when the service reports success, but the list refresh and
            // error clearing below run either way.
            bool retVal = myTaxDataModelService.RemoveContainerCopy(removeContext);
            if (retVal)
            {
                // Close all UI references to the form which no longer exists
                CloseForm(formAddress);
            }

            // Update the list of open forms in this return
            OpenFormsView openFormsView = this.OpenFormsControl as OpenFormsView;
            if (openFormsView != null)
            {
                openFormsView.ViewModel.ForceRefresh();
            }

            // Update the error list containing the deleted form if needed
            if (this.FormErrorView != null)
            {
                this.FormErrorView.ViewModel.SelectedFormField = null;
            }

            return retVal;
        }

        /// <summary>
        /// Some UI elements may contribute command to the command mediator, 
        /// here we route the query to these elements.
        /// </summary>
        /// <param name="messageKey"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool CanExecute(string messageKey, EventArgs args)
        {
            // If the docking UI control is not available, there is nothing more to do.
            if ((myDockManager == null) || (myDockManager.DockContainer == null) || (myDockManager.DockContainer.SelectedItem == null))
            {
                // False whenever no dock item is selected, so tab-specific commands are disabled.
                return false;
            }

            // Delegate this command query to the docked item.
            return myDockManager.DockContainer.SelectedItem.CanExecute(messageKey);
        }

        /// <summary>
        /// Some UI elements may contribute command to the command mediator, 
        /// here we route the query to these elements.
        /// </summary>
        /// <param name="messageKey"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool Execute(string messageKey, EventArgs args)
        {
            // Always returns true. The help request is answered here and then also forwarded to
            // the selected item below.
            if (messageKey == "Intuit.Dalvevik.Map.Mediator.Commands.MoreAboutThisScreen")
            {
                var dockItem = this.GetFormIfOpen(this.ActiveFormAddress);
                if (dockItem != null)
                {
                    var wpfView = dockItem.Content as WpfFormView;
                    string helpId = "";
                    if (wpfView != null)
                    {
                        helpId = wpfView.InteractionModel.GetHelpAddress(this.ActiveFormAddress);
                    }

                    // The WPF app only differentiates between some attachments by the line number.
                    // So we add this information to the screen identifier
                    if (!string.IsNullOrEmpty(helpId))
                    {
                        string screenIdentifier = string.Format("{0}^{1}", helpId, myTaxDataModelService.ActiveTaxReturnContext.ActiveFormLine);
                        HelpService.Instance.DisplayHelp(HelpType.SupportingDocumentsHelpType, screenIdentifier, true, true);
                    }
                }
                return true;
            }

            // Puts the paste value on the clipboard, then falls through so the selected item also
            // receives the paste command.
            if (messageKey == "Intuit.Dalvevik.Map.Mediator.Commands.CalculatorPaste")
            {
                var pasteArgs = args as CalculatorPasteEventArgs;
                // Update the clipboard for the paste event
                if (pasteArgs != null && !string.IsNullOrEmpty(pasteArgs.PasteValue))
                {
                    System.Windows.Forms.Clipboard.SetText(pasteArgs.PasteValue);
                }
            }

            // The selected item receives every command that reaches this point.
            if (myDockManager.DockContainer.SelectedItem != null)
            {
                myDockManager.DockContainer.SelectedItem.Execute(messageKey);
            }
            return true;
        }

        // Flag: Has Dispose already been called?
        private bool disposed = false;

        internal bool IsDisposed
        {
            get
            {
                return disposed;
            }
        }

        /// <summary>
        /// Standard dispose pattern: it releases resources and tells the garbage collector that
        /// finalization is no longer needed.
        /// </summary>
        public void Dispose()
        {
            // Dispose of unmanaged resources.
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The open forms view model is disposed only on the explicit path. The shared
        /// TaxForms.Instance is cleared on both the explicit and the finalizer path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if(myOpenFormsControl != null)
                        ((OpenFormsView)myOpenFormsControl).ViewModel.Dispose();
                }

                TaxForms.Instance = null;
            }
            disposed = true;
        }

        ~FormsUseCaseController()
        {
            // Runs only if Dispose was never called, and then clears the shared TaxForms instance.
            Dispose(false);
        }

        /// <summary>
        /// A method for showing the MyTaxDataList UI, listing recently
        /// accessed forms.
        /// </summary>
        /// <param name="taxDataService">The tax data service.</param>
        public void ShowMyTaxDataView(ITaxDataService taxDataService)
        {
            // The view gets a copy of FormsModeActive at open time; its form picks call ShowForm
            // directly and not through the async path.
            var taxDataListView = new TaxDataView(taxDataService);
            taxDataListView.ViewModel.ShowForm += TaxDataListViewModel_ShowForm;
            taxDataListView.ViewModel.FormsModeActive = this.FormsModeActive;
            taxDataListView.ViewModel.SwitchToInterviewMode += TaxDataListViewModel_SwitchToInterviewMode;
            WpfDialogPromptProxy prompt = new WpfDialogPromptProxy(taxDataListView);
            UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.DialogPrompt", prompt, new EventArgs());
        }

        private void TaxDataListViewModel_SwitchToInterviewMode(object sender, EventArgs e)
        {
            // Forwards the list view's request to return to interview mode.
            this.Presenter_BackToInterview(sender, e);
        }

        private void TaxDataListViewModel_ShowForm(object sender, FormsDisplayEventArgs e)
        {
            // Shows the chosen form synchronously.
            ShowForm(sender, e, null);
        }

        /// <summary>
        /// Should we show address tooltips over form lines
        /// </summary>
        public bool ShowAddressToolTips
        {
            get
            {
                bool showToolTips = false;
                // Read from preferences on every access; a missing or unparsable value gives
                // false.
                bool.TryParse(ConfigManager.GetString(ConfigConst.WntaPreferences, myShowAddressToolTipsKey, bool.FalseString), out showToolTips);
                return showToolTips;
            }
            set
            {
                bool showToolTips = value;
                // Stored as bool.TrueString or bool.FalseString, which the getter parses back;
                // views created afterwards pick up the new value.
                ConfigManager.SetString(ConfigConst.WntaPreferences, myShowAddressToolTipsKey, showToolTips ? bool.TrueString : bool.FalseString);
            }
        }
    }
}
