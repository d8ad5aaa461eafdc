// Stand-in for the tax calculation engine: keeps returns in memory, each a set of form field values, with their TaxML.
namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Intuit.Dalvevik.Quaroria.Service.Forms;
    using Intuit.Dalvevik.Quaroria.Service.Authentication;

    public class TaxDataModelService : ITaxDataModelService, ITaxDocument, ITransferReturnService, IForms, Intuit.Dalvevik.Quaroria.Service.Filing.IPDFAttachments
    {
        private static readonly TaxDataModelService instance = new TaxDataModelService();

        private readonly Dictionary<string, TaxReturnProject> projects = new Dictionary<string, TaxReturnProject>();
        /// <summary>
        /// All returns share this one field store, keyed as Key builds it, for example
        /// W2|1|Wages|0; creating or opening a return clears it, so only the latest return's values
        /// are held though projects may list several.
        /// </summary>
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        private TaxReturnProject activeProject;

        public TaxDataModelService()
        {
            this.TaxHistory = new TaxHistoryData();
            this.GroupCopyErrors = new List<GroupCopyErrorItem>();
            this.NotFinalFormErrors = new List<GroupCopyErrorItem>();
        }

        public static TaxDataModelService Instance
        {
            get { return instance; }
        }

        public TdmRuntime ActiveRuntime { get; set; }

        public TaxHistoryData TaxHistory { get; set; }

        public ICollection<GroupCopyErrorItem> GroupCopyErrors { get; private set; }

        public ICollection<GroupCopyErrorItem> NotFinalFormErrors { get; private set; }

        public TaxReturnContext ActiveTaxReturnContext { get; set; }

        /// <summary>The form set of the open return: the template it was made from.</summary>
        public string ActiveFormsetId
        {
            get { return this.ActiveTaxReturnContext == null || this.ActiveTaxReturnContext.ActiveGroupTemplate == null ? string.Empty : this.ActiveTaxReturnContext.ActiveGroupTemplate.Id; }
        }

        public string FederalFormsetId
        {
            get { return this.ActiveFormsetId; }
        }

        public bool IsActiveFormsetFederal
        {
            get { return this.ActiveTaxReturnContext != null && this.ActiveTaxReturnContext.ActiveGroupTemplate != null && this.ActiveTaxReturnContext.ActiveGroupTemplate.AgencyScope == GroupTemplate.AgencyScopeType.Federal; }
        }

        public TaxReturnProject ActiveTaxReturnProject
        {
            get { return this.activeProject; }
            set { this.activeProject = value; }
        }

        public TdmRuntime CreateRuntime(CreateRuntimeContext args)
        {
            // The runtime is only a fresh GUID; no engine or form files are loaded.
            return new TdmRuntime(Guid.NewGuid().ToString());
        }

        /// <summary>The form sets of the engine: the federal templates that the configuration names.</summary>
        public IList<GroupTemplate> EnumerateGroupTemplates(EnumerateGroupTemplatesContext context)
        {
            List<GroupTemplate> templates = new List<GroupTemplate>();
            // Only these two configured federal templates are offered, and an empty id is skipped,
            // so with neither configured the list is empty.
            foreach (string id in new[] { Intuit.Dalvevik.Quaroria.UseCase.HomeBase.TemplateIdConfig.TemplateId1040, Intuit.Dalvevik.Quaroria.UseCase.HomeBase.TemplateIdConfig.TemplateIdW21099 })
            {
                if (!string.IsNullOrEmpty(id))
                {
                    templates.Add(new GroupTemplate(context.RuntimeId, id) { AgencyScope = GroupTemplate.AgencyScopeType.Federal });
                }
            }

            return templates;
        }

        /// <summary>
        /// A new return: empty, or read from the context's TaxML.
        /// </summary>
        public TaxReturnProject CreateTaxReturnProject(CreateTaxReturnProjectContext context)
        {
            TaxReturnProject project = new TaxReturnProject(context.RuntimeId, Guid.NewGuid().ToString());
            // Clearing here drops the values of the previously active return, even if it was never
            // saved.
            this.fields.Clear();
            if (context.IsTaxMLFile && !string.IsNullOrEmpty(context.TaxMLData))
            {
                this.Load(context.TaxMLData, null);
            }

            // Without a template in the context, the one read from the TaxML's Return/Template
            // field is used, and it is written back so later calls and saved files find it.
            string templateId = context.GroupTemplateId ?? this.GetFormFieldValue("Return", "Template", 0);
            this.SetFormFieldValue("Return", "Template", 0, templateId ?? string.Empty);
            this.ActiveTaxReturnContext = new TaxReturnContext { ActiveGroupTemplate = new GroupTemplate(context.RuntimeId, templateId ?? string.Empty) { AgencyScope = GroupTemplate.AgencyScopeType.Federal } };
            this.projects[project.Id] = project;
            this.activeProject = project;
            this.TaxReturnProjectCreated?.Invoke(this, new TaxReturnProjectEventArgs(project));
            return project;
        }

        /// <summary>
        /// Writes the open return, as TaxML, to the context's file.
        /// </summary>
        /// <summary>Writes the return's TaxML to the file named; without a name (the pre-save before Save As) nothing is written.</summary>
        public TaxReturnProject PersistTaxReturnProject(PersistTaxReturnProjectContext context)
        {
            TaxReturnProject project;
            if (!this.projects.TryGetValue(context.TaxReturnProjectId ?? string.Empty, out project))
            {
                project = new TaxReturnProject(context.RuntimeId, context.TaxReturnProjectId);
            }

            if (string.IsNullOrEmpty(context.PersistenceName))
            {
                return project;
            }

            // The whole shared field store is written, whichever project id the context names.
            this.Save(context.PersistenceName);
            project.PersistenceName = context.PersistenceName;
            project.Dirty = false;
            return project;
        }

        public void DeleteTaxReturnProject(TaxReturnProjectContext context)
        {
            this.projects.Remove(context.TaxReturnProjectId ?? string.Empty);
            if (this.activeProject != null && this.activeProject.Id == context.TaxReturnProjectId)
            {
                this.activeProject = null;
                this.fields.Clear();
            }
        }

        public IList<TaxReturnProject> EnumerateTaxReturnProjects(TaxDataModelContext context)
        {
            return new List<TaxReturnProject>(this.projects.Values);
        }

        public void CompleteCalculations()
        {
            // No calculation runs here, unlike the calculation engine; only CalcsComplete is
            // raised.
            this.CalcsComplete?.Invoke(this, EventArgs.Empty);
        }

        public string GetFormFieldValue(string formId, string fieldId, int elementNumber)
        {
            return this.GetFormFieldValue(formId, fieldId, elementNumber, 0);
        }

        public string GetFormFieldValue(string formId, string fieldId, int elementNumber, int copyNumber)
        {
            string value;
            // A value never set reads as an empty string, the same as one set to empty.
            return this.fields.TryGetValue(Key(formId, copyNumber, fieldId, elementNumber), out value) ? value : string.Empty;
        }

        public string GetFormFieldValue(TaxReturnProjectContext context, string formField)
        {
            string[] parts = formField.Split('.');
            // Only an address of exactly two parts, such as W2.Wages, is read, at copy 0 and
            // element 0.
            return parts.Length == 2 ? this.GetFormFieldValue(parts[0], parts[1], 0) : string.Empty;
        }

        public bool SetFormFieldValue(string formId, string fieldId, int elementNumber, string value)
        {
            return this.SetFormFieldValue(formId, 0, fieldId, elementNumber, value);
        }

        public bool SetFormFieldValue(string formId, int copyNumber, string fieldId, int elementNumber, string value)
        {
            this.fields[Key(formId, copyNumber, fieldId, elementNumber)] = value;
            if (this.activeProject != null)
            {
                this.activeProject.Dirty = true;
            }

            return true;
        }

        public int GetNumOfFormCopies(string formId)
        {
            int copies = 0;
            foreach (string key in this.fields.Keys)
            {
                string[] parts = key.Split('|');
                if (parts[0] == formId)
                {
                    // The count is the highest copy number plus one, so values only in copies 0
                    // and 2 of W2 give 3.
                    copies = Math.Max(copies, int.Parse(parts[1]) + 1);
                }
            }

            return copies;
        }

        /// <summary>
        /// The open return as TaxML: &lt;TaxML&gt; with one &lt;Field Form Copy Id Element&gt; a value.
        /// </summary>
        public string GetTaxML()
        {
            System.Xml.Linq.XElement root = new System.Xml.Linq.XElement("TaxML");
            foreach (KeyValuePair<string, string> field in this.fields)
            {
                string[] parts = field.Key.Split('|');
                root.Add(new System.Xml.Linq.XElement("Field",
                    new System.Xml.Linq.XAttribute("Form", parts[0]), new System.Xml.Linq.XAttribute("Copy", parts[1]),
                    new System.Xml.Linq.XAttribute("Id", parts[2]), new System.Xml.Linq.XAttribute("Element", parts[3]), field.Value));
            }

            return root.ToString();
        }

        /// <summary>
        /// Reads the fields of a TaxML document into the open return.
        /// </summary>
        public bool Load(string taxMLData, string uuid)
        {
            try
            {
                foreach (System.Xml.Linq.XElement field in System.Xml.Linq.XElement.Parse(taxMLData).Elements("Field"))
                {
                    // Fields are merged into the store without clearing it, and only malformed XML
                    // turns into false.
                    this.fields[Key((string)field.Attribute("Form"), (int)field.Attribute("Copy"), (string)field.Attribute("Id"), (int)field.Attribute("Element"))] = field.Value;
                }

                return true;
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
        }

        public bool Open(string fileName, string uuid)
        {
            this.fields.Clear();
            // The store is cleared before the file is checked, so a missing file leaves an empty
            // return and false.
            return System.IO.File.Exists(fileName) && this.Load(System.IO.File.ReadAllText(fileName), uuid);
        }

        public bool Save(string fileName)
        {
            System.IO.File.WriteAllText(fileName, this.GetTaxML());
            return true;
        }

        /// <summary>
        /// Carries last year's return (a TaxML file) into the open return.
        /// </summary>
        public bool TransferReturn(TransferTaxReturnProjectContext context)
        {
            // Last year's values overwrite matching keys, and all other current values stay.
            return System.IO.File.Exists(context.FileNameToTransfer) && this.Load(System.IO.File.ReadAllText(context.FileNameToTransfer), null);
        }

        /// <summary>
        /// The form set of a return file (TaxML): the template it was made from; empty when it can't be read.
        /// </summary>
        public string GetFormsetIDFromFile(string filename, AuthenticationCredentialsData credentials, ITransferHelper helper)
        {
            try
            {
                foreach (System.Xml.Linq.XElement field in System.Xml.Linq.XElement.Load(filename).Elements("Field"))
                {
                    if ((string)field.Attribute("Form") == "Return" && (string)field.Attribute("Id") == "Template")
                    {
                        return field.Value;
                    }
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is System.Xml.XmlException || e is UnauthorizedAccessException)
            {
                Intuit.Dalvevik.Map.Logger.Instance().Warn("No form set in " + filename + ": " + e.Message);
            }

            return string.Empty;
        }

        /// <summary>The form of a form copy address ("form:copy").</summary>
        public string GetFormId(string formCopyAddress)
        {
            return (formCopyAddress ?? string.Empty).Split(':')[0];
        }

        private static string Key(string formId, int copy, string fieldId, int element)
        {
            return formId + "|" + copy + "|" + fieldId + "|" + element;
        }









        public string PersistentDataStore { get; set; }

        public ITaxReturnStates States { get; set; }




        /// <summary>The forms of the open return's form set: the form set's own form and the W-2.</summary>
        public IList<ContainerTemplateList> EnumerateContainerTemplates(EnumerateContainerTemplatesContext context)
        {
            ContainerTemplateList list = new ContainerTemplateList();
            foreach (string formId in new[] { this.GetFormFieldValue("Return", "Template", 0), "W2" })
            {
                list.Templates.Add(new ContainerTemplate(context.RuntimeId, formId) { ShortName = formId, LongName = formId });
            }

            return new List<ContainerTemplateList> { list };
        }

        public RecoveredTaxReturnProjectContext GetRecoveryTaxReturnProjectContext() { return default(RecoveredTaxReturnProjectContext); }



        public byte[] PersistSanitizedTaxReturnProjectBytes(PersistTaxReturnProjectContext context) { return default(byte[]); }

        public byte[] PersistSanitizedTaxReturnProject(PersistTaxReturnProjectContext context) { return default(byte[]); }



        public event EventHandler<TaxReturnProjectEventArgs> TaxReturnProjectCreated;

        public IList<GroupCopy> EnumerateGroupCopies(EnumerateGroupCopiesContext context) { return new List<GroupCopy>(); }

        /// <summary>
        /// The return's form copies ("form:copy"): each copy of a form that holds a value; Primary asks
        /// for those of the form set's own form.
        /// </summary>
        public IList<ContainerCopyList> EnumerateContainerCopies(EnumerateContainerCopiesContext context)
        {
            string formset = this.GetFormFieldValue("Return", "Template", 0);
            ContainerCopyList list = new ContainerCopyList();
            foreach (string key in this.fields.Keys)
            {
                string[] parts = key.Split('|');
                string address = parts[0] + ":" + parts[1];
                if (parts[0] != "Return" && parts[0] != "Attributes" && (!context.Primary || parts[0] == formset) && !list.Containers.Contains(new ContainerCopy(context.RuntimeId, address)))
                {
                    list.Containers.Add(new ContainerCopy(context.RuntimeId, address) { TemplateAddress = parts[0], ShortName = parts[0], LongName = parts[0] });
                }
            }

            return new List<ContainerCopyList> { list };
        }

        public GroupCopy CreateGroupCopy(CreateGroupCopyContext context) { return default(GroupCopy); }

        public ItemizationDisplayEventArgs CreateItemization(ItemizationDisplayEventArgs args) { return default(ItemizationDisplayEventArgs); }

        public ItemizationDisplayEventArgs CreateFuegoItemization(FuegoItemizationDisplayEventArgs args) { return default(ItemizationDisplayEventArgs); }

        public event EventHandler<GroupCopyEventArgs> GroupCopyCreated;

        public event EventHandler<FieldChangedEventArgs> FieldChanged;

        public event EventHandler<TableChangedEventArgs> TableChanged;

        public event EventHandler<EventArgs> CalcsComplete;

        public event EventHandler<ContainerCopyEventArgs> CalcsCompleteOnContainer;

        /// <summary>
        /// A new copy of the asked form (else of the form set's own form), numbered after the last;
        /// it holds its form's name as "Form".
        /// </summary>
        public CreateContainerCopyContext CreateContainerCopy(CreateContainerCopyContext context)
        {
            string formId = string.IsNullOrEmpty(context.ContainerTemplateId) ? this.GetFormFieldValue("Return", "Template", 0) : context.ContainerTemplateId;
            int copy = this.GetNumOfFormCopies(formId);
            this.SetFormFieldValue(formId, copy, "Form", 0, formId);
            context.Copy = new ContainerCopy(context.RuntimeId, formId + ":" + copy) { TemplateAddress = formId, ShortName = formId, LongName = formId };
            return context;
        }

        /// <summary>Removes a form copy ("form:copy") with its values; false when it has none.</summary>
        public bool RemoveContainerCopy(RemoveContainerCopyContext context)
        {
            // An address W2:1 becomes the prefix W2|1|; the trailing bar keeps copy 10 out of the
            // match.
            string prefix = (context.ContainerFormAddress ?? string.Empty).Replace(':', '|') + "|";
            List<string> keys = new List<string>(this.fields.Keys).FindAll(key => key.StartsWith(prefix, StringComparison.Ordinal));
            keys.ForEach(key => this.fields.Remove(key));
            if (keys.Count == 0)
            {
                return false;
            }

            if (this.activeProject != null)
            {
                this.activeProject.Dirty = true;
            }

            this.ContainerCopyRemoved?.Invoke(this, new ContainerCopyEventArgs(new ContainerCopy(context.RuntimeId, context.ContainerFormAddress)));
            return true;
        }

        /// <summary>The PDF documents attached to the return for e-filing: this engine attaches none.</summary>
        public List<Intuit.Dalvevik.Quaroria.Service.Filing.PDFAttachmentEntry> GetPDFAttachments() { return new List<Intuit.Dalvevik.Quaroria.Service.Filing.PDFAttachmentEntry>(); }

        /// <summary>
        /// Always false here, as the attachment list is always empty.
        /// </summary>
        public bool HasAttachment() { return this.GetPDFAttachments().Count > 0; }

        /// <summary>
        /// The return's payer, the names on its form set's form (FirstName, LastName, BusinessName),
        /// and its template: the form set, with the tax year and return type that the return holds.
        /// </summary>
        public TaxPayerInfo GetTaxPayer(TaxReturnProjectContext context)
        {
            string formset = this.GetFormFieldValue("Return", "Template", 0);
            TaxPayerInfo info = new TaxPayerInfo();
            info.Payer.Add(new TaxPayer { FirstName = this.GetFormFieldValue(formset, "FirstName", 0), LastName = this.GetFormFieldValue(formset, "LastName", 0), BusinessName = this.GetFormFieldValue(formset, "BusinessName", 0) });
            info.Payee.Template = new GroupTemplate(context.RuntimeId, formset) { ShortName = formset, TaxYear = this.GetFormFieldValue("Return", "TaxYear", 0), ReturnType = this.GetFormFieldValue("Return", "ReturnType", 0) };
            return info;
        }

        public IList<ReturnStatus> GetReturnStatuses(TaxReturnProjectContext context) { return new List<ReturnStatus>(); }

        public void RemoveGroupCopy(RemoveGroupCopyContext context) { }

        public event EventHandler<GroupCopyEventArgs> GroupCopyRemoved;

        public event EventHandler<ContainerCopyEventArgs> ContainerCopyRemoved;

        public bool GroupCopyHasTransferredData(TaxReturnProjectContext context) { return false; }

        public IList<HelpFaqItem> GetCurrentHelpFAQList(TaxReturnProjectContext context) { return new List<HelpFaqItem>(); }

        public event EventHandler<RefundMonitorEventArgs> UpdateRefundMonitor;

        public event EventHandler<PredictedStateEventArgs> UpdateBackgroundDownloadStates;

        public void SetNamedAttributeValues(IList<string> list, bool genericAttr, bool arrayed) { }

        /// <summary>
        /// Attributes are kept as fields of a form named Attributes at copy 0; genericAttr and
        /// activeFormset are ignored.
        /// </summary>
        public void SetNamedAttributeValue(string name, string value, bool genericAttr, bool activeFormset, int index = 0) { this.SetFormFieldValue("Attributes", name, index, value); }






        public string NamedValue(FieldAddressType type, string fieldAttribute) { return this.GetFormFieldValue("Attributes", fieldAttribute, 0); }

        public string NamedValue(FieldAddressType type, string fieldAttribute, bool bActiveFormset) { return this.NamedValue(type, fieldAttribute); }

        public List<string> NamedValues(FieldAddressType type, string fieldAttribute) { return new List<string>(); }

        public FormFieldAddress GetNamedFieldAddress(FieldAddressType type, string fieldAttribute) { return default(FormFieldAddress); }

        public bool LoadAdditionalFormFiles(IList<string> scanDirectories) { return false; }

        public string GetFormsetInfoMapValue(string key, string keyValue, string targetKey) { return string.Empty; }

        public string GetFormML(string formML) { return string.Empty; }

        public string SetFormML(string formML) { return string.Empty; }


        public bool TransferPriorYearDocument(string taxMLData, string filename, byte[] documentIV, byte[] documentKey) { return false; }




        public string GetFederalSourceConversionFormsetId(TaxReturnProjectContext context) { return string.Empty; }




        /// <summary>
        /// Always false here: no return counts as unnamed.
        /// </summary>
        public bool IsUnnamedTaxFile(TaxReturnProjectContext context) { return false; }



        public bool EnableDebugMenuFillAll(string FormAddress) { return false; }

        public void DebugMenuFillAllFields(bool PrintCheckboxFlag, string FormAddress) { }

        public string GetStateTaxSummaryForm() { return string.Empty; }

        public string GetTaxHistoryForm() { return string.Empty; }


        public event EventHandler<FormsDisplayEventArgs> DisplayForm;

        public event EventHandler<System.EventArgs> CloseAllOpenedForms;

        public event EventHandler<ItemizationDisplayEventArgs> DisplayItemization;

        public event EventHandler<System.EventArgs> RefreshFormErrors;

        public event EventHandler<System.EventArgs> DebugMenuPromptUser;
    }
}
