namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    using System;
    using System.Collections.Generic;
    using Intuit.Dalvevik.Quaroria.Service.Forms;

    /// <summary>
    /// Defines the ITaxDataModelService interface.
    /// </summary>
    public interface ITaxDataModelService
    {
        /// <summary>
        /// Gets or sets the active runtime.
        /// </summary>
        TdmRuntime ActiveRuntime { get; set; }

        /// <summary>
        /// Create a tax data model runtime.
        /// </summary>
        /// <param name="args">CreateRuntimeContext.</param>
        /// <returns>Runtime.</returns>
        TdmRuntime CreateRuntime(CreateRuntimeContext args);

        /// <summary>
        /// Gets the id of the current active formset.
        /// </summary>
        string ActiveFormsetId { get; }

        /// <summary>
        /// Gets the id of the federal formset.
        /// </summary>
        string FederalFormsetId { get; }

        /// <summary>
        /// Gets a value indicating whether IsActiveFormsetFederal.
        /// </summary>
        bool IsActiveFormsetFederal { get; }

        /// <summary>
        /// Complete calculations.
        /// </summary>
        void CompleteCalculations();

        /// <summary>
        /// Enumerate group templates.
        /// </summary>
        /// <param name="context">EnumerateGroupTemplatesContext.</param>
        /// <returns>IList of GroupTemplate.</returns>
        IList<GroupTemplate> EnumerateGroupTemplates(EnumerateGroupTemplatesContext context);

        /// <summary>
        /// Enumerate container templates.
        /// </summary>
        /// <param name="context">EnumerateContainerTemplatesContext.</param>
        /// <returns>IList of ContainerTemplateList.</returns>
        IList<ContainerTemplateList> EnumerateContainerTemplates(EnumerateContainerTemplatesContext context);

        /// <summary>
        /// Gets the recovered tax return project context from the data model.
        /// </summary>
        /// <returns>Recovered tax return project context.</returns>
        RecoveredTaxReturnProjectContext GetRecoveryTaxReturnProjectContext();

        /// <summary>
        /// Create a tax return project.
        /// </summary>
        /// <param name="context">Create Tax Return Project Context.</param>
        /// <returns>A new tax return project.</returns>
        TaxReturnProject CreateTaxReturnProject(CreateTaxReturnProjectContext context);

        /// <summary>
        /// Persist a tax return project.
        /// </summary>
        /// <param name="context">Persist Tax Return Project Context.</param>
        /// <returns>The tax return project.</returns>
        TaxReturnProject PersistTaxReturnProject(PersistTaxReturnProjectContext context);

        /// <summary>
        /// Persist a tax return project to obtain sanitized Container Bytes. 
        /// </summary>
        /// <param name="context">Persist Tax Return Project Context.</param>
        /// <returns>The sanitized Container Bytes.</returns>
        byte[] PersistSanitizedTaxReturnProjectBytes(PersistTaxReturnProjectContext context);

        /// <summary>
        /// Persist a tax return project in a sanitized way, without providing the entire TaxReturnProject. 
        /// </summary>
        /// <param name="context">Persist Tax Return Project Context.</param>
        /// <returns>The sanitized Tax Return Project Bytes.</returns>
        byte[] PersistSanitizedTaxReturnProject(PersistTaxReturnProjectContext context);

        /// <summary>
        /// Delete a tax return project.
        /// </summary>
        /// <param name="context">The tax return project context.</param>
        void DeleteTaxReturnProject(TaxReturnProjectContext context);

        /// <summary>
        /// Enumerate tax return projects.
        /// </summary>
        /// <param name="context">Tax data model context.</param>
        /// <returns>IList of TaxReturnProject.</returns>
        IList<TaxReturnProject> EnumerateTaxReturnProjects(TaxDataModelContext context);

        /// <summary>
        /// Gets or sets the active tax return project.
        /// </summary>
        TaxReturnProject ActiveTaxReturnProject { get; set; }

        /// <summary>
        /// Fires when a tax return project is created.
        /// </summary>
        event EventHandler<TaxReturnProjectEventArgs> TaxReturnProjectCreated;

        /// <summary>
        /// Enumerate group copies.
        /// </summary>
        /// <param name="context">EnumerateGroupCopiesContext.</param>
        /// <returns>List of GroupCopy.</returns>
        IList<GroupCopy> EnumerateGroupCopies(EnumerateGroupCopiesContext context);

        /// <summary>
        /// Enumerate container copies.
        /// </summary>
        /// <param name="context">EnumerateContainerCopiesContext.</param>
        /// <returns>List of ContainerCopy.</returns>
        IList<ContainerCopyList> EnumerateContainerCopies(EnumerateContainerCopiesContext context);

        /// <summary>
        /// Create a group copy.
        /// </summary>
        /// <param name="context">CreateGroupCopyContext.</param>
        /// <returns>Created group copy.</returns>
        GroupCopy CreateGroupCopy(CreateGroupCopyContext context);

        /// <summary>
        /// Create an itemization.
        /// </summary>
        /// <param name="args">ItemizationDisplayEventArgs.</param>
        /// <returns>modified ItemizationDisplayEventArgs.</returns>
        ItemizationDisplayEventArgs CreateItemization(ItemizationDisplayEventArgs args);

        /// <summary>
        /// Create Itemizations and save the IDs's in the fueg.
        /// </summary>
        /// <param name="args">FuegoItemizationDisplayEventArgs.</param>
        /// <returns>modified ItemizationDisplayEventArgs.</returns>
        ItemizationDisplayEventArgs CreateFuegoItemization(FuegoItemizationDisplayEventArgs args);

        /// <summary>
        /// Fires when a group copy is created.
        /// </summary>
        event EventHandler<GroupCopyEventArgs> GroupCopyCreated;

        /// <summary>
        /// Fires when a field changes.
        /// </summary>
        event EventHandler<FieldChangedEventArgs> FieldChanged;

        /// <summary>
        /// Fires when a table changes.
        /// </summary>
        event EventHandler<TableChangedEventArgs> TableChanged;

        /// <summary>
        /// Fires when calculations are complete.
        /// </summary>
        event EventHandler<EventArgs> CalcsComplete;

        /// <summary>
        /// Fires when calculations are complete on a container copy.
        /// </summary>
        event EventHandler<ContainerCopyEventArgs> CalcsCompleteOnContainer;

        /// <summary>
        /// Create a container copy.
        /// </summary>
        /// <param name="context">CreateContainerCopyContext.</param>
        /// <returns>Created ContainerCopy.</returns>
        CreateContainerCopyContext CreateContainerCopy(CreateContainerCopyContext context);

        /// <summary>
        /// Remove a container copy.
        /// </summary>
        /// <param name="context">RemoveContainerCopyContext.</param>
        /// <returns>Returns true for success.</returns>
        bool RemoveContainerCopy(RemoveContainerCopyContext context);

        /// <summary>
        /// Returns the primary taxpayer's info.
        /// </summary>
        /// <param name="context">TaxReturnProjectContext.</param>
        /// <returns>TaxPayerInfo.</returns>
        TaxPayerInfo GetTaxPayer(TaxReturnProjectContext context);

        /// <summary>
        /// Returns the return statuses.
        /// </summary>
        /// <param name="context">TaxReturnProjectContext.</param>
        /// <returns>IList of ReturnStatus.</returns>
        IList<ReturnStatus> GetReturnStatuses(TaxReturnProjectContext context);

        /// <summary>
        /// Gets the active tax return context is an entity that will be remaining when the other States are refreshed.
        /// </summary>
        TaxReturnContext ActiveTaxReturnContext { get; set; }

        /// <summary>
        /// Remove a group copy.
        /// </summary>
        /// <param name="context">RemoveGroupCopyContext.</param>
        void RemoveGroupCopy(RemoveGroupCopyContext context);

        /// <summary>
        /// Fires when a group copy has been removed.
        /// </summary>
        event EventHandler<GroupCopyEventArgs> GroupCopyRemoved;

        /// <summary>
        /// Fires when a container copy has been removed.
        /// </summary>
        event EventHandler<ContainerCopyEventArgs> ContainerCopyRemoved;

        /// <summary>
        /// Returns true if the group copy has any transferred data.
        /// </summary>
        /// <param name="context">TaxReturnProjectContext.</param>
        /// <returns>True if the group copy has any transferred data.</returns>
        bool GroupCopyHasTransferredData(TaxReturnProjectContext context);

        /// <summary>
        /// Returns a list of current help FAQ items as defined by the current returns active state.
        /// </summary>
        /// <param name="context">TaxReturnProjectContext.</param>
        /// <returns>A list of current help FAQ items.</returns>
        IList<HelpFaqItem> GetCurrentHelpFAQList(TaxReturnProjectContext context);

        /// <summary>
        /// Fires when refund monitor data has been updated.
        /// </summary>
        event EventHandler<RefundMonitorEventArgs> UpdateRefundMonitor;

        /// <summary>
        /// Fires when background download states have been updated.
        /// </summary>
        event EventHandler<PredictedStateEventArgs> UpdateBackgroundDownloadStates;

        /// <summary>Gets the return validation errors which are scoped to pages.</summary>
        ICollection<GroupCopyErrorItem> GroupCopyErrors { get; }

        /// <summary>Gets the not final form errors.</summary>
        ICollection<GroupCopyErrorItem> NotFinalFormErrors { get; }

        /// <summary>Gets or sets PersistentDataStore the data that is stored and needs to be setback into the Tax Data Model after the refresh.</summary>
        string PersistentDataStore { get; set; }

        /// <summary>Attributes by name.</summary>
        /// <param name="list">
        ///     The list of attributes.
        /// </param>
        /// <param name="genericAttr">The generic attribute.</param>
        /// <param name="arrayed">The arrayed.</param>
        void SetNamedAttributeValues(IList<string> list, bool genericAttr, bool arrayed);

        /// <summary>Sets the named values specified by name into the formset.</summary>
        /// <param name="name">Name.</param>
        /// <param name="value">Value.</param>
        /// <param name="genericAttr">is it a generic attribute.</param>
        /// <param name="activeFormset">is it for the active formset.</param>
        /// <param name="index">To set the arrayed attr.</param>
        void SetNamedAttributeValue(string name, string value, bool genericAttr, bool activeFormset, int index = 0);

        /// <summary>Gets the form field value.</summary>
        /// <returns>The form field value based on FormID, FieldID, Element number.</returns>
        /// <param name="formId">The form identifier.</param>
        /// <param name="fieldId">The field identifier.</param>
        /// <param name="elementNumber">The element number.</param>
        string GetFormFieldValue(string formId, string fieldId, int elementNumber);

        /// <summary>Gets the number of form copies.</summary>
        /// <returns>The number of form copies based on FormID.</returns>
        /// <param name="formId">The form identifier.</param>
        int GetNumOfFormCopies(string formId);

        /// <summary>Gets the form field value.</summary>
        /// <returns>The form field value based on FormID, Copy ID, FieldID, Element number.</returns>
        /// <param name="formId">The form identifier.</param>
        /// <param name="fieldId">The field identifier.</param>
        /// <param name="elementNumber">The element number.</param>
        /// <param name="copyNumber">The copy number.</param>
        string GetFormFieldValue(string formId, string fieldId, int elementNumber, int copyNumber);

        /// <summary>Set the form field value.</summary>
        /// <returns>true if field value set based on FormID, FieldID, Element number.</returns>
        /// <param name="formId">The form identifier.</param>
        /// <param name="fieldId">The field identifier.</param>
        /// <param name="elementNumber">The element number.</param>
        /// <param name="value">New value.</param>
        bool SetFormFieldValue(string formId, string fieldId, int elementNumber, string value);

        /// <summary>Set the form field value.</summary>
        /// <returns>true if field value set based on FormID, Copy ID, FieldID, Element number.</returns>
        /// <param name="formId">The form identifier.</param>
        /// <param name="copyNumber">The copy number.</param>
        /// <param name="fieldId">The field identifier.</param>
        /// <param name="elementNumber">The element number.</param>
        /// <param name="value">New value.</param>
        bool SetFormFieldValue(string formId, int copyNumber, string fieldId, int elementNumber, string value);

        /// <summary>Gets the named value specified by type.</summary>
        /// <param name="type">Type is either a GENERIC or ACTIVEFORMSET.</param>
        /// <param name="fieldAttribute">Field attribute which will be either GENERIC_GA_ or ACTIVEFORMSET_GA_prefixed.</param>
        /// <returns>The named value.</returns>
        string NamedValue(FieldAddressType type, string fieldAttribute);

        /// <summary>Gets the named value specified by type.</summary>
        /// <param name="type">Type is either a GENERIC or ACTIVEFORMSET.</param>
        /// <param name="fieldAttribute">Field attribute which will be either GENERIC_GA_ or ACTIVEFORMSET_GA_prefixed.</param>
        /// <param name="bActiveFormset">bool to get from active formset or not.</param>
        /// <returns>The named value.</returns>
        string NamedValue(FieldAddressType type, string fieldAttribute, bool bActiveFormset);

        /// <summary>Gets the named value strings specified by type.</summary>
        /// <returns>A vector of strings.</returns>
        /// <param name="type">Type of tyep FieldAddressType.</param>
        /// <param name="fieldAttribute">Field attribute which will be either GENERIC_GA_ or ACTIVEFORMSET_GA_ prefixedr.</param>
        List<string> NamedValues(FieldAddressType type, string fieldAttribute);

        /// <summary>Gets the named field address specified by type.</summary>
        /// <param name="type">Type is either a GENERIC or ACTIVEFORMSET.</param>
        /// <param name="fieldAttribute">Field attribute which will be either GENERIC_GA_ or ACTIVEFORMSET_GA_prefixed.</param>
        /// <returns>The named field address based on type.</returns>
        FormFieldAddress GetNamedFieldAddress(FieldAddressType type, string fieldAttribute);

        /// <summary>Load a batch of form classes dynamically.</summary>
        /// <param name="scanDirectories">A List of full paths to the directories to be scanned.</param>
        /// <returns>true, - true if things loaded properly.</returns>
        bool LoadAdditionalFormFiles(IList<string> scanDirectories);

        /// <summary>Gets States.</summary>
        ITaxReturnStates States { get; }

        /// <summary>Generic expansion to any look up table owned by the Formset.</summary>
        /// <param name="key">
        /// The code map id. This is coming from the mly file. It could be anything MFT, CHILD_AIIO_ELIGIBLE, etc.
        ///     </param>
        /// <param name="keyValue">The data value that you are blowing through. This is usually a string, but could be an integer.</param>
        /// <param name="targetKey">
        /// The target encoding of the codemap. This is what it converts into. For integers, it could be the
        ///     international code for the numeric representation.
        /// </param>
        /// <returns>
        /// Target entry mapping desired. Returns "NIL" for error.
        /// </returns>
        string GetFormsetInfoMapValue(string key, string keyValue, string targetKey);

        /// <summary>Gets a portion of the taxml that is filtered by form id.</summary>
        /// <param name="formML">
        /// The page id. A require element.
        /// This is the page that will render that data. This is not
        /// a tax return page id. Back end pages do not have counterparts on
        /// the front end.
        /// </param>
        /// <returns>
        /// TaxML.
        /// </returns>
        string GetFormML(string formML);

        /// <summary>Loads or extends the data model with the supplied TaxML.</summary>
        /// <param name="formML">
        /// The form id. A required element.
        /// This is the data that is loaded to the data model.
        /// </param>
        /// <returns>
        /// PVE Response.
        /// </returns>
        string SetFormML(string formML);
    }
}
