/*
 * Declares the tax data model: runtimes, tax return projects, group and container copies, form
 * fields and named values. Most operations take a dedicated context object instead of loose
 * arguments. The active runtime, project and return context are settable properties. Events report
 * created and removed copies, field and table changes, completed calculations and monitor updates.
 */
namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    using System;
    using System.Collections.Generic;
    using Forms;

    /// <summary>
    /// <para>An interface for TaxDataModelInterop public class</para>
    /// </summary>
    public interface ITaxDataModelInterop
    {
        /// <summary>
        /// Settable, so a runtime returned by CreateRuntime can be assigned here.
        /// </summary>
        TdmRuntime ActiveRuntime { get; set; }

        TdmRuntime CreateRuntime(CreateRuntimeContext args);
        
        string ActiveFormsetId { get; }

        string FederalFormsetId { get; }

        bool IsActiveFormsetFederal { get; }

        void CompleteCalculations();

        IList<GroupTemplate> EnumerateGroupTemplates(EnumerateGroupTemplatesContext context);

        IList<ContainerTemplateList> EnumerateContainerTemplates(EnumerateContainerTemplatesContext context);

        RecoveredTaxReturnProjectContext GetRecoveryTaxReturnProjectContext();

        TaxReturnProject CreateTaxReturnProject(CreateTaxReturnProjectContext context);
        TaxReturnProject PersistTaxReturnProject(PersistTaxReturnProjectContext context);
        /// <summary>
        /// Returns the project and hands the TaxML bytes back through the out parameter.
        /// </summary>
        TaxReturnProject GetTaxMLDataForPersitingTaxReturnProject(PersistTaxReturnProjectContext context, out byte[] taxML);
        void PerformPOSTFileSaveOperation(PersistTaxReturnProjectContext context);

        /// <summary>
        /// Both sanitized persist calls take the same context type and return bytes.
        /// </summary>
        byte[] PersistSanitizedTaxReturnProjectBytes(PersistTaxReturnProjectContext context);
        byte[] PersistSanitizedTaxReturnProject(PersistTaxReturnProjectContext context);

        void DeleteTaxReturnProject(TaxReturnProjectContext context);

        IList<TaxReturnProject> EnumerateTaxReturnProjects(TaxDataModelContext context);

        TaxReturnProject ActiveTaxReturnProject { get; set; }

        event EventHandler<TaxReturnProjectEventArgs> TaxReturnProjectCreated;

        void SetTaxReturnDirty(PersistTaxReturnProjectContext context, bool dirty);

        IList<GroupCopy> EnumerateGroupCopies(EnumerateGroupCopiesContext context);
        IList<ContainerCopyList> EnumerateContainerCopies(EnumerateContainerCopiesContext context);

        GroupCopy CreateGroupCopy(CreateGroupCopyContext context);

        Forms.ItemizationDisplayEventArgs CreateItemization(Forms.ItemizationDisplayEventArgs args);

        Forms.ItemizationDisplayEventArgs CreateFuegoItemization(Forms.FuegoItemizationDisplayEventArgs args);

        event EventHandler<GroupCopyEventArgs> GroupCopyCreated;

        event EventHandler<FieldChangedEventArgs> FieldChanged;

        event EventHandler<TableChangedEventArgs> TableChanged;

        /// <summary>
        /// Carries plain EventArgs, while CalcsCompleteOnContainer carries ContainerCopyEventArgs.
        /// </summary>
        event EventHandler<EventArgs> CalcsComplete;

        event EventHandler<ContainerCopyEventArgs> CalcsCompleteOnContainer;

        /// <summary>
        /// Takes and returns a CreateContainerCopyContext instead of a copy object.
        /// </summary>
        CreateContainerCopyContext CreateContainerCopy(CreateContainerCopyContext context);
        
        /// <summary>
        /// Returns bool, whereas RemoveGroupCopy returns nothing.
        /// </summary>
        bool RemoveContainerCopy(RemoveContainerCopyContext context);
        TaxPayerInfo GetTaxPayer(TaxReturnProjectContext context);
        IList<ReturnStatus> GetReturnStatuses(TaxReturnProjectContext context);

        TaxReturnContext ActiveTaxReturnContext { get; set; }

        void RemoveGroupCopy(RemoveGroupCopyContext context);

        event EventHandler<GroupCopyEventArgs> GroupCopyRemoved;

        event EventHandler<ContainerCopyEventArgs> ContainerCopyRemoved;

        bool GroupCopyHasTransferredData(TaxReturnProjectContext context);

        IList<HelpFaqItem> GetCurrentHelpFAQList(TaxReturnProjectContext context);

        event EventHandler<RefundMonitorEventArgs> UpdateRefundMonitor;

        event EventHandler<PredictedStateEventArgs> UpdateBackgroundDownloadStates;
        
        ICollection<GroupCopyErrorItem> GroupCopyErrors { get; }

        ICollection<GroupCopyErrorItem> NotFinalFormErrors { get; }

        string PersistentDataStore { get; set; }
        
        void SetNamedAttributeValues(IList<string> list, bool genericAttr, bool arrayed);
        
        /// <summary>
        /// The index defaults to 0 when it is omitted.
        /// </summary>
        void SetNamedAttributeValue(string name, string value, bool genericAttr, bool activeFormset, int index = 0);
        
        /// <summary>
        /// This overload has no copy number, and the overload below takes it as the last argument.
        /// </summary>
        string GetFormFieldValue(string formId, string fieldId, int elementNumber);
        
        /// <summary>
        /// Gives the copy count that the copyNumber overloads can be looped over.
        /// </summary>
        int GetNumOfFormCopies(string formId);
        
        string GetFormFieldValue(string formId, string fieldId, int elementNumber, int copyNumber);
        
        bool SetFormFieldValue(string formId, string fieldId, int elementNumber, string value);
        
        /// <summary>
        /// copyNumber comes second here, before fieldId, unlike in the getter overload where it is
        /// last.
        /// </summary>
        bool SetFormFieldValue(string formId, int copyNumber, string fieldId, int elementNumber, string value);
        
        string NamedValue(FieldAddressType type, string fieldAttribute);

        /// <summary>
        /// Adds the bActiveFormset flag to the overload above.
        /// </summary>
        string NamedValue(FieldAddressType type, string fieldAttribute, bool bActiveFormset);
       
        /// <summary>
        /// Returns every matching value as a list instead of a single string.
        /// </summary>
        List<string> NamedValues(FieldAddressType type, string fieldAttribute);
       
        FormFieldAddress GetNamedFieldAddress(FieldAddressType type, string fieldAttribute);
       
        /// <summary>
        /// Takes the directories to scan and returns bool.
        /// </summary>
        bool LoadAdditionalFormFiles(IList<string> scanDirectories);

        string GetFormML(string formML);
        
        /// <summary>
        /// Takes a FormML string and returns a string, like GetFormML.
        /// </summary>
        string SetFormML(string formML);
    }
}
