// Stand-in for the tax engine's interview (its EasyStep screens can't be had): of its steps it runs the one the
// program has screens for, the transfer of last year's return after a new return, in the main window's workspace.
namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Intuit.Dalvevik.Map.UI;
    using Intuit.Dalvevik.Quaroria.Service.EasyStep;
    using Intuit.Dalvevik.Quaroria.Service.Interview.Screens;
    using Intuit.Dalvevik.Quaroria.UseCase;
    using Intuit.Dalvevik.Quaroria.UseCase.TaxReturn;
    using Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.ViewModel;

    public class InterviewService : IInterview
    {
        /// <summary>The view file of the transfer step.</summary>
        public const string TransferStep = "TransferFiles";

        private static readonly InterviewService instance = new InterviewService();

        private string step;
        private TransferFilesViewModel transfer;
        private object screen;
        private object[] covered;

        private InterviewService()
        {
            UseCaseMeditor.EventMediator.Subscribe(UseCaseEvents.TaxReturnProjectCreated, this.TaxReturnProjectCreated);
        }

        public static InterviewService Instance
        {
            get { return instance; }
        }

        /// <summary>The main window's workspace (a panel), where the interview shows its screens.</summary>
        public IWorkspace Workspace { get; set; }

        public IExternalContent ExternalContentManager { get; set; }

        /// <summary>
        /// The screen's result code (Done, or Back from this first step) ends the step.
        /// </summary>
        public void SetUserControlResultCode(int resultCode)
        {
            if (this.step != null)
            {
                this.EndStep();
            }
        }

        /// <summary>
        /// Ends the step: its screen goes, and the workspace shows again what it covered (unless
        /// the screen has left the workspace already, e.g. with the return closed).
        /// </summary>
        private void EndStep()
        {
            this.step = null;
            if (this.transfer != null)
            {
                this.transfer.Release();
                this.transfer = null;
            }

            if (this.screen != null)
            {
                this.CloseScreen();
            }

            this.DestroyView?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A new return: the interview asks its step's condition (the engine's action
        /// CanTransferFile: a return not yet named, and last year's returns found) and shows the
        /// transfer step.
        /// </summary>
        private void TaxReturnProjectCreated(object sender, EventArgs e)
        {
            if (this.step != null)
            {
                this.EndStep();
            }

            if (TaxReturnActions.CanTransferFile(null, null, null) == EasyStepActions.True)
            {
                this.step = TransferStep;
                this.Start?.Invoke(this, EventArgs.Empty);
                this.ShowEasyStepView?.Invoke(this, new EasyStepViewEventArgs { ViewFile = TransferStep });
                this.transfer = new TransferFilesViewModel();
                this.ShowScreen(this.transfer);

                // The view model, made after the return's creation was published, hears of it: a
                // return begun from last year's file (Open) shows that file's transfer.
                this.transfer.TaxReturnProjectCreatedHandler(sender, e);
            }
        }

        /// <summary>The step's screen over its view model, in place of what the workspace shows.</summary>
        private void ShowScreen(object model)
        {
            ContentControl view = new ContentControl { DataContext = model };
            view.SetBinding(ContentControl.ContentProperty, "TransferContent");
            Panel workspace = (Panel)this.Workspace;
            this.covered = workspace.Children.Cast<object>().ToArray();
            workspace.Children.Clear();
            workspace.Children.Add(view);
            this.screen = view;
        }

        private void CloseScreen()
        {
            Panel workspace = (Panel)this.Workspace;
            if (workspace.Children.Contains((UIElement)this.screen))
            {
                workspace.Children.Remove((UIElement)this.screen);
                foreach (UIElement element in this.covered)
                {
                    workspace.Children.Add(element);
                }
            }

            this.screen = null;
            this.covered = null;
        }

        public void StartEasyStep(EasyStepMode mode) { }

        public void SuspendEasyStep() { }

        public void ResumeEasyStep() { }

        public void JumpToEasyStep(string epMapId, string epPoint, string formSetId) { }

        public void SetShowFormIfAvailableCallback(TestValue showFormCallback) { }

        public void ExecuteQAHandlerCommand(int resultCode) { }

        public void ButtonPush(int controlId, string value) { }

        public void PrintButtonPush(int controlId, string value) { }

        public string GenericButtonAction(int controlId, string action) { return string.Empty; }

        public void SetActiveContext(int controlId) { }

        public void SetFormContext(string address, int fieldIndex, int elementIndex) { }

        public void CheckboxPutState(int controlId, bool state) { }

        public bool CheckboxGetState(int controlId) { return false; }

        public void ListPutSelection(int controlId, int selection) { }

        public int ListGetSelection(int controlId) { return -1; }

        public string TextGetValue(int controlId) { return string.Empty; }

        public void TextPushFinalValue(int controlId, string finalValue) { }

        public FieldContext GetFieldContext(int controlId) { return new FieldContext(); }

        public void SetApproximated(int controlId, bool state) { }

        public void FiListPushValue(int controlId, string finalValue) { }

        public string ErrorTipString(int controlId) { return string.Empty; }

        public ICollection<Cell> DynamicLookupGetRow(int controlId) { return new List<Cell>(); }

        public string DynamicLookupGetRecordDesc(int controlId, int selectedIndex) { return string.Empty; }

        public bool DynamicLookupDeleteRecord(int controlId, int selectedIndex) { return false; }

        public void AddMcuiRecord(int controlId) { }

        public void EditMcuiRecord(int controlId, int selectedIndex) { }

        public void DeleteMcuiRecord(int controlId, int selectedIndex) { }

        public string GetEasyStepProperty(string propertyName) { return string.Empty; }

        public void EasyStepAction(string id, string eventName) { }

        public string GetEasyStepValue(string id) { return string.Empty; }

        public void SetEasyStepValue(string id, string value) { }

        public event EventHandler<UpdateValuesEventArgs> UpdateValuesChanged;

        public event EventHandler<TextValueEventArgs> TextValueChanged;

        public event EventHandler<EventArgs> Start;

        public event EventHandler<EventArgs> DestroyView;

        public event EventHandler<NavigationChangeEventArgs> Navigated;

        public event EventHandler<InterviewControlsEventArgs> CreateInterviewControls;

        public event EventHandler<EasyStepViewEventArgs> ShowEasyStepView;

        public event EventHandler<GenericStepEventArgs> GenericStep;
    }
}
