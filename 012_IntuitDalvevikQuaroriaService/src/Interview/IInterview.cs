/*
 * Lets interview views drive the EasyStep flow and its controls. It starts, suspends, resumes and
 * jumps within EasyStep, and reads and writes button, checkbox, list, text and lookup controls by
 * integer control id. It also raises events that tell the view model to start, navigate, create
 * controls, show views or tear down.
 */
using Intuit.Dalvevik.Quaroria.Service.Interview.Screens;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Intuit.Dalvevik.Quaroria.Service.Outline;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// A test that takes no arguments and returns bool, passed as the callback to
    /// SetShowFormIfAvailableCallback.
    /// </summary>
    public delegate bool TestValue();
   
    /// <summary>
    /// IInterview wraps the MCUI interface service.
    /// </summary>
    public interface IInterview
    {
        void StartEasyStep(EasyStepMode mode);
        void SuspendEasyStep();
        void ResumeEasyStep();
        void JumpToEasyStep(string epMapId, string epPoint, string formSetId);
        void SetShowFormIfAvailableCallback(TestValue showFormCallback);
        /// <summary>
        /// Takes result codes as int. EasyStepResultCodeType values convert directly; for example,
        /// (int)EasyStepResultCodeType.Done is 1005.
        /// </summary>
        void SetUserControlResultCode(int resultCode);
        void ExecuteQAHandlerCommand(int resultCode);
        event EventHandler<UpdateValuesEventArgs> UpdateValuesChanged;

        void ButtonPush(int controlId, string value);
        void PrintButtonPush(int controlId, string value);
        String GenericButtonAction(int controlId, String action);
        void SetActiveContext(int controlId);
        /// <summary>
        /// Unlike the members keyed by control id, this one takes a form coordinate: address, field
        /// index and element index.
        /// </summary>
        void SetFormContext(string address, int fieldIndex, int elementIndex);

        void CheckboxPutState(int controlId, bool state);
        bool CheckboxGetState(int controlId);

        void ListPutSelection(int controlId, int selection);
        int ListGetSelection(int controlId);

        string TextGetValue(int controlId);
        void TextPushFinalValue(int controlId, string finalValue);
        FieldContext GetFieldContext(int controlId);
        void SetApproximated(int controlId, bool state);
        event EventHandler<TextValueEventArgs> TextValueChanged;

        void FiListPushValue(int controlId, string finalValue);

        string ErrorTipString(int controlId);

        /// <summary>
        /// The dynamic lookup members and the MCUI record members pair a control id with a
        /// selectedIndex for the chosen entry.
        /// </summary>
        ICollection<Cell> DynamicLookupGetRow(int controlId);

        string DynamicLookupGetRecordDesc(int controlId, int selectedIndex);

        bool DynamicLookupDeleteRecord(int controlId, int selectedIndex);

        // MCUI add/edit/view buttons
        void AddMcuiRecord(int controlId);
        void EditMcuiRecord(int controlId, int selectedIndex);
        void DeleteMcuiRecord(int controlId, int selectedIndex);

        String GetEasyStepProperty(string propertyName);

        void EasyStepAction(string id, string eventName);

        /// <summary>
        /// EasyStep values and actions are keyed by string ids rather than by integer control ids.
        /// </summary>
        string GetEasyStepValue(string id);
        void SetEasyStepValue(string id, string value);
        IExternalContent ExternalContentManager { get; set; }

        // **************************************************************************************************
        // These are the i/o events for the viewmodel
        // **************************************************************************************************
        event EventHandler<EventArgs> Start;
        /// <summary>
        /// DestroyView, like Start, carries plain EventArgs; the events after it carry their own
        /// specific event-args types.
        /// </summary>
        event EventHandler<EventArgs> DestroyView;
        event EventHandler<NavigationChangeEventArgs> Navigated;
        event EventHandler<InterviewControlsEventArgs> CreateInterviewControls;
        event EventHandler<EasyStepViewEventArgs> ShowEasyStepView;
        event EventHandler<GenericStepEventArgs> GenericStep;
    }
}
