using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Windows;
using System.Xml;

using Intuit.Dalvevik.Quaroria.Service.Authentication;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class formsetinfolist {
        
        private List<formsetinfolistFormsetinfo> formsetinfoField = new List<formsetinfolistFormsetinfo>();
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("formsetinfo")]
        public formsetinfolistFormsetinfo[] formsetinfo {
            get {
                if (formsetinfoField != null)
                    return formsetinfoField.ToArray();
                return null;
            }
            set {
                formsetinfoField = value == null ? null : new List<formsetinfolistFormsetinfo>(value);
            }
        }
        
        [XmlIgnore]
        public List<formsetinfolistFormsetinfo> formsetinfoList {
            get {
                return this.formsetinfoField;
            }
        }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class formsetinfolistFormsetinfo {
        
        private string displayNameField;
        
        private string abbreviationField;
        
        private string tpsFormsetIdField;
        
        private string mctField;

        private bool showInMonitorField;

        private bool candownloadField;

        private bool hasIncomeTaxField;

        private string topicNameField;

        private bool autocreateField;

        public formsetinfolistFormsetinfo()
        {
            this.showInMonitorField = true;
            this.candownloadField = true;
            this.autocreateField = true;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string displayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string abbreviation {
            get {
                return this.abbreviationField;
            }
            set {
                this.abbreviationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string tpsFormsetId {
            get {
                return this.tpsFormsetIdField;
            }
            set {
                this.tpsFormsetIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mct {
            get {
                return this.mctField;
            }
            set {
                this.mctField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool showInMonitor
        {
            get
            {
                return this.showInMonitorField;
            }
            set
            {
                this.showInMonitorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool candownload
        {
            get
            {
                return this.candownloadField;
            }
            set
            {
                this.candownloadField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hasIncomeTax
        {
            get
            {
                return this.hasIncomeTaxField;
            }
            set
            {
                this.hasIncomeTaxField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string topicName
        {
            get
            {
                return this.topicNameField;
            }
            set
            {
                this.topicNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool autocreate
        {
            get
            {
                return this.autocreateField;
            }
            set
            {
                this.autocreateField = value;
            }
        }
    }

    public class GroupCopyErrorItem
    {
        /// <summary>
        /// Public enum of known types of grouping of containers...currently supported types are federal and state.
        /// </summary>
        public enum GroupType
        {
            federal = 0,
            state,
        };

        /// <summary>
        /// The user friendly name of the grouping of validation errors, ex. 'California Forms'
        /// </summary>
        public string GroupCopyName { get; set; }

        /// <summary>
        /// Which type of grouping is this?  ex. federal, state, etc.
        /// </summary>
        public GroupType Type { get; set; }

        /// <summary>
        /// The container form address for this group...ex. 901[id=Fed1040Set].01[id=C1040]
        /// </summary>
        public string FormSetId { get; set; }

        /// <summary>
        /// The collection of container items that contain validation errors for the given group.
        /// </summary>
        public ICollection<ContainerCopyErrorItem> ContainerCopyErrors { get; set; }

    }//End of GroupCopyErrorItem

    public class ContainerCopyErrorItem
    {
        /// <summary>
        /// Public enum of container copy errors.  
        /// Normal = held in the context of the errors list
        /// efOnly = held independently that will display at the top of the validation list
        /// </summary>
        public enum ErrorType
        {
            normal = 0,
            efOnly
        };

        /// <summary>
        /// The user friendly title for this container
        /// </summary>
        public string ContainerCopyName { get; set; }

        /// <summary>
        /// The description/message to be rendered per container
        /// Note:  Validation messages are broken down into indivdual error messages, one per line.
        /// Ex. (1055) Missing required value: Staffing EIN : Please provide the EIN...
        /// EXception:  some containers are not validated in member model, so the description is set to be 
        /// the error string from validation for direct rendering.
        /// Ex. (101) TPS - Name on Taxpayer's W-2 does not match TP's TP Name.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The active group context in which the container copy with errors exist
        /// </summary>
        public ActiveGroupContext Context { get; set; }

        /// <summary>
        /// The type of validation error
        /// </summary>
        public ErrorType Type { get; set; }

        /// <summary>
        /// The formid for the given container with validation errors...ex. Fed1099_MOrF[id=FormW2].01[id=W2]
        /// </summary>
        public string FormId { get; set; }

        /// <summary>
        /// The associated 1-based indexes of the federal errors for which the state error is tied to
        /// </summary>
        public ICollection<int> AssociatedErrorIndexes { get; set; }

    }//End of Class ContainerCopyErrorItem

    public class CalcsCompleteOnContainerEventManager : WeakEventManager
    {
        private static ITaxDataModelService myService;
        protected override void StartListening(object source)
        {
            myService = (ITaxDataModelService)source;
            myService.CalcsCompleteOnContainer += new EventHandler<ContainerCopyEventArgs>(service_CalcsCompleteOnContainer);
        }

        protected override void StopListening(object source)
        {
            ((ITaxDataModelService)source).CalcsCompleteOnContainer -= new EventHandler<ContainerCopyEventArgs>(service_CalcsCompleteOnContainer);
        }

        void service_CalcsCompleteOnContainer(object sender, ContainerCopyEventArgs e)
        {
            DeliverEvent(myService, e);
        }

        public static void AddListener(ITaxDataModelService source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(ITaxDataModelService source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        private static CalcsCompleteOnContainerEventManager CurrentManager
        {
            get
            {
                Type managerType = typeof(CalcsCompleteOnContainerEventManager);
                CalcsCompleteOnContainerEventManager manager = (CalcsCompleteOnContainerEventManager)GetCurrentManager(managerType);

                // at first use, create and register a new manager
                if (manager == null)
                {
                    manager = new CalcsCompleteOnContainerEventManager();
                    SetCurrentManager(managerType, manager);
                }

                return manager;
            }
        }

    }//End of Class CalcsCompleteOnContainerEventManager

    public class PersistentStoreKeyConst 
    {
    }

    public class FormFieldAddress
    {
        public FormFieldAddress(string formId, string fieldId, int elementIndex)
        {
            FormId = formId;
            FieldId = fieldId;
            ElementIndex = elementIndex;
        }

        public string FormId { get; private set; }

        public string FieldId { get; private set; }

        public int ElementIndex { get; private set; }

        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(FieldId) || string.IsNullOrEmpty(FormId);
        }

    }//End of Class FormFieldAddress

    public class CreateRuntimeContext
    {
        public CreateRuntimeContext(bool showDebugTrace)
        {
            ShowDebugTrace = showDebugTrace;
        }

        public CreateRuntimeContext()
            : this(false)
        {

        }

        public bool ShowDebugTrace { get; set; }
    }

    public class TaxDataModelContext
    {
        private string myRuntime = null;
        private AuthenticationCredentialsData myCredentials = new AuthenticationCredentialsData();

        protected TaxDataModelContext()
        {
        }

        public TaxDataModelContext(TdmRuntime runtime) : this(runtime.Id)
        {
        }

        public TaxDataModelContext(string runtimeId)
        {
            RuntimeId = runtimeId;
        }

        public string RuntimeId
        {
            get { return myRuntime; }
            set { myRuntime = value; }
        }

        public AuthenticationCredentialsData Credentials
        {
            get { return myCredentials; }
            set { myCredentials = value; }
        }
    }

    public class EnumerateGroupTemplatesContext : TaxDataModelContext
    {
        private string myTaxReturnProjectId = string.Empty;

        public EnumerateGroupTemplatesContext(TdmRuntime runtime) : base(runtime.Id)
        {
        }

        public EnumerateGroupTemplatesContext(string runtimeId) : base(runtimeId)
        {
        }

        public string TaxReturnProjectId
        {
            get { return myTaxReturnProjectId; }
            set { myTaxReturnProjectId = value; }
        }
    }

    public class EnumerateContainerTemplatesContext : TaxDataModelContext
    {
        private IList<GroupTemplate> myParentTemplates = new List<GroupTemplate>();
        private string myTaxReturnProjectId = string.Empty;

        public EnumerateContainerTemplatesContext(TdmRuntime runtime) : base(runtime.Id)
        {
        }

        public EnumerateContainerTemplatesContext(string runtimeId) : base(runtimeId)
        {
        }

        public IList<GroupTemplate> ParentTemplates
        {
            get { return myParentTemplates; }
            set { myParentTemplates = value; }
        }

        public string TaxReturnProjectId
        {
            get { return myTaxReturnProjectId; }
            set { myTaxReturnProjectId = value; }
        }

        public bool SortForHierarchicalDisplay { get; set; }
    }

    public class RecoveredTaxReturnProjectContext
    {
        private string myRecoverFileName;
        private string myOriginalFileName;

        public bool HasRecovery
        {
            get { return !string.IsNullOrEmpty(RecoveryFileName); }
        }

        public string RecoveryFileName
        {
            get { return myRecoverFileName; }
            set { myRecoverFileName = value; }
        }

        public string OriginalFileName
        {
            get { return myOriginalFileName; }
            set { myOriginalFileName = value; }
        }

    }//End of class RecoveredTaxReturnProjectContext

    public class CreateTaxReturnProjectContext : TaxDataModelContext
    {
        private string myGroupTemplate;
        private string myPersistenceName;
        private RecoveredTaxReturnProjectContext myRecoveryContext = null;
        private bool isTaxMLFile;

        public CreateTaxReturnProjectContext(TdmRuntime runtime)
            : this(runtime.Id)
        {
        }

        public CreateTaxReturnProjectContext(string runtimeId)
            : base(runtimeId)
        {
        }

        public string GroupTemplateId
        {
            get { return myGroupTemplate; }
            set { myGroupTemplate = value; }
        }

        public string PersistenceName
        {
            get { return myPersistenceName; }
            set { myPersistenceName = value; }
        }

        public RecoveredTaxReturnProjectContext RecoverContext
        {
            get { return myRecoveryContext; }
            set { myRecoveryContext = value; }
        }

        public bool IsTaxMLFile
        {
            get { return isTaxMLFile; }
            set { isTaxMLFile = value; }
        }

        public string TaxMLData { get; set; }

    }//End of Class CreateTaxReturnProjectContext

    public class TransferTaxReturnProjectContext : TaxReturnProjectContext
    {
        private string myFileNameToTransfer;
        private bool myTransferYearOverYear;
        private ITransferHelper myTransferHelper;
        public CFIDetails CFIDetails;

        public TransferTaxReturnProjectContext(TaxReturnProject project)
            : base(project)
        {
        }

        public string FileNameToTransfer
        {
            get { return myFileNameToTransfer; }
            set { myFileNameToTransfer = value; }
        }

        public bool TransferYearOverYear
        {
            get { return myTransferYearOverYear; }
            set { myTransferYearOverYear = value; }
        }

        public ITransferHelper TransferHelper
        {
            get { return myTransferHelper; }
            set { myTransferHelper = value; }
        }

    }//End of Class TransferTaxReturnProjectContext

    public class CFIDetails
    {
        public string LibraryName;
        public string ErrorMessage;
    }

    public class PersistTaxReturnProjectContext : TaxReturnProjectContext
    {
        private string myPersistenceName;
        private bool isTaxMLFile;
        private bool isSaveNewReturnOrSaveAs;
        private bool isRecoveryFile;

        public PersistTaxReturnProjectContext(TaxReturnProject taxReturnProject, string name)
            : base(taxReturnProject)
        {
            if (taxReturnProject == null)
            {
                throw new ArgumentNullException("taxReturnProject");
            }
            RuntimeId = taxReturnProject.RuntimeId;
            TaxReturnProjectId = taxReturnProject.Id;

            PersistenceName = name;
        }

        public PersistTaxReturnProjectContext(TdmRuntime runtime, string taxReturnProjectId, string name)
            : this(runtime.Id, taxReturnProjectId, name)
        {
        }

        public PersistTaxReturnProjectContext(string runtimeId, string taxReturnProjectId, string name)
            : base(runtimeId, taxReturnProjectId)
        {
            TaxReturnProjectId = taxReturnProjectId;
            PersistenceName = name;
        }

        public string PersistenceName
        {
            get { return myPersistenceName; }
            set { myPersistenceName = value; }
        }

        public bool IsTaxMLFile
        {
            get { return isTaxMLFile; }
            set { isTaxMLFile = value; }
        }

        public bool IsSaveNewReturnOrSaveAs
        {
            get { return isSaveNewReturnOrSaveAs; }
            set { isSaveNewReturnOrSaveAs = value; }
        }
        
        public bool IsRecoveryFile
        {
            get { return isRecoveryFile; }
            set { isRecoveryFile = value; }
        }

    }//End of Class PersistTaxReturnProjectContext


    public class TaxReturnProjectContext : TaxDataModelContext
    {
        private string myTaxReturnProjectId;

        public TaxReturnProjectContext(TaxReturnProject taxReturnProject)
        {
            if (taxReturnProject == null)
            {
                throw new ArgumentNullException("taxReturnProject");
            }
            RuntimeId = taxReturnProject.RuntimeId;
            TaxReturnProjectId = taxReturnProject.Id;
        }

        public TaxReturnProjectContext(TdmRuntime runtime, string taxReturnProjectId)
            : this(runtime.Id, taxReturnProjectId)
        {
        }

        public TaxReturnProjectContext(string runtimeId, string taxReturnProjectId)
            : base(runtimeId)
        {
            TaxReturnProjectId = taxReturnProjectId;
        }

        public string TaxReturnProjectId
        {
            get { return myTaxReturnProjectId; }
            set { myTaxReturnProjectId = value; }
        }

    }//End of Class TaxReturnProjectContext

    public class EnumerateContainerCopiesContext : TaxReturnProjectContext
    {
        private IList<GroupCopy> myParentCopies = new List<GroupCopy>();

        public EnumerateContainerCopiesContext(TaxReturnProject taxReturnProject)
            : base(taxReturnProject)
        {
        }

        public EnumerateContainerCopiesContext(string runtimeId, string taxReturnProjectId)
            : base(runtimeId, taxReturnProjectId)
        {
        }

        public IList<GroupCopy> ParentCopies
        {
            get { return myParentCopies; }
            set { myParentCopies = value; }
        }

        public bool SortForHierarchicalDisplay { get; set; }

        public bool Primary { get; set; }
    }

    public class CreateGroupCopyContext : TaxReturnProjectContext
    {
        private string myTemplateId;

        public CreateGroupCopyContext(TaxReturnProject taxReturn)
            : base(taxReturn)
        {
        }

        public string TemplateId
        {
            get { return myTemplateId; }
            set { myTemplateId = value; }
        }

    }//End of Class CreateGroupCopyContext

    public class CreateContainerCopyDependency
    {
        public string ContainerTemplateId { get; set; }

        public ContainerCopy Copy { get; set; }

        public IList<ContainerCopy> PossibleCopies { get; set; }

        public CreateContainerCopyDependency ChildCopyDependency { get; set; }

        public string CopyName { get; set; }

        public string CopyPrompt { get; set; }

        public ContainerCopyDependencyType ResolutionType { get; set; }

        public bool IsCreateAvailable { get; set; }

        public bool IsSingleAssociation { get; set; }

        public string LongName { get; set; }

        public string ShortName { get; set; }

        public string Description { get; set; }

        public int UsedCopies { get; set; }

        public int RemainingCopies { get; set; }

    }//End of Class CreateContainerCopyDependency

    public class CreateContainerCopyContext : TaxReturnProjectContext
    {
        private ContainerCopy myContainer;
        private string myContainerTemplateId = string.Empty;
        private IList<CreateContainerCopyDependency> myDependencies = new List<CreateContainerCopyDependency>();

        public CreateContainerCopyContext(TaxReturnProject taxReturn)
            : base(taxReturn)
        {
        }

        public string ContainerTemplateId
        {
            get { return myContainerTemplateId; }
            set { myContainerTemplateId = value; }
        }

        public ContainerCopy Copy
        {
            get { return myContainer; }
            set { myContainer = value; }
        }

        public ValueAddress DynamicLinkAddress
        {
            get;
            set;
        }
        public ValueAddress QZTargetAddress
        {
            get;
            set;
        }

        public bool IsLinkContext
        {
            get;
            set;
        }

        public bool IsLinked
        {
            get;
            set;
        }

        public IList<CreateContainerCopyDependency> Dependencies
        {
            get { return myDependencies; }
            set { myDependencies = value; }
        }

    }//End of Class CreateContainerCopyContext

    public class RemoveGroupCopyContext : TaxReturnProjectContext
    {
        private string myGroupCopyAddress = string.Empty;

        public RemoveGroupCopyContext(TaxReturnProject taxReturn)
            : base(taxReturn)
        {
        }

        public string GroupCopyAddress
        {
            get { return myGroupCopyAddress; }
            set { myGroupCopyAddress = value; }
        }

    }//End of Class RemoveGroupCopyContext

    public class RemoveContainerCopyContext : TaxReturnProjectContext
    {
        private string myContainerFormAddress = string.Empty;

        public RemoveContainerCopyContext(TaxReturnProject taxReturn)
            : base(taxReturn)
        {
        }

        public string ContainerFormAddress
        {
            get { return myContainerFormAddress; }
            set { myContainerFormAddress = value; }
        }

    }//End of Class RemoveContainerCopyContext

    public class SaveTaxReturnResponse
    {
        public TaxReturnSaveResult Result { get; set; }
        public TaxReturnInfo ReturnInfo { get; set; }
    }

    public class ListTaxReturnsResponse
    {
        public ListTaxReturnsResult Result { get; set; }

        public IList<TaxReturnInfo> ReturnList { get; set; }
    }

    public class GetTaxReturnResponse
    {
        public ListTaxReturnsResult Result { get; set; }
        public TaxReturnDocument TaxReturnDocument { get; set; }
    }

    public class ReturnInfo
    {
        private string myFileName;
        private string myDisplayName;
        private bool myEFiled;
        private string myStatusText;
        private string myModDate;
        private string myModTime;
        private string myTemplateId;       

        public const string StatusPending = "Check E-file Status Now";
        public const string StatusAccepted = "Return Accepted";
        public const string StatusRejected = "Return Rejected";
        public const string StatusPrintedForFiling = "Return Printed for Filing";
        public const string StatusNotPrintedOrEfiled = "Not Printed or E-filed";
        public const string StatusUnknown = "Unknown";

        public ReturnInfo(string fileName, string statusText, string templateId)
        {
            myFileName = fileName;

            FileInfo info = new FileInfo(myFileName);

            if (info.Exists)
            {
                myDisplayName = info.Name;
                if (!String.IsNullOrEmpty(info.Extension))
                    myDisplayName = myDisplayName.Replace(info.Extension, "");

                myStatusText = statusText;
                myModDate = info.LastWriteTime.ToShortDateString();
                myModTime = info.LastWriteTime.ToShortTimeString();
                myEFiled = (myStatusText == StatusPending) || (myStatusText == ReturnInfo.StatusAccepted) || (myStatusText == ReturnInfo.StatusRejected);
                myTemplateId = templateId;
            }
        }

        public ReturnInfo(string displayName, string modDate, string fileName, string statusText, bool efiled, string templateId)
        {
            myDisplayName = displayName;
            myModDate = modDate;
            myFileName = fileName;
            myStatusText = statusText;
            myEFiled = efiled;
            myTemplateId = templateId;
        }

        public string FileName
        {
            get { return myFileName; }
        }

        public string DisplayName
        {
            get { return myDisplayName; }
        }

        public bool EFiled
        {
            get { return myEFiled; }
        }

        public string StatusText
        {
            get { return myStatusText; }
        }

        public string ModDate
        {
            get { return myModDate; }
            internal set { myModDate = value; }
        }

        public string ModTime
        {
            get { return myModTime; }
            internal set { myModTime = value; }
        }

        public string TemplateId
        {
            get { return myTemplateId;  }
        }

        public override string ToString()
        {
            return myFileName;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj.GetType() != typeof(ReturnInfo))
            {
                return false;
            }

            ReturnInfo castObj = obj as ReturnInfo;
            if (castObj != null)
            {
                if (myFileName != null)
                {
                    return myFileName.Equals(castObj.myFileName);
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            return myFileName.GetHashCode();
        }

        public static bool operator ==(ReturnInfo obj1, ReturnInfo obj2)
        {
            if ((object)obj1 != null)
            {
                return obj1.Equals(obj2);
            }
            return (object)obj2 == null;
        }

        public static bool operator !=(ReturnInfo obj1, ReturnInfo obj2)
        {
            if ((object)obj1 != null)
            {
                return !obj1.Equals(obj2);
            }
            return (object)obj2 != null;
        }
    }//End of Class ReturnInfo

    public static class TaxReturnStatesConsts
    {
        public static readonly string StateAddedToReturn = "Intuit.Dalvevik.Quaroria.Service.TaxDataModel.ITaxReturnStates.StateAddedToReturn";
        public static readonly string StateInstalled = "Intuit.Dalvevik.Quaroria.Service.TaxDataModel.ITaxReturnStates.StateInstalled";
    }

    public class TaxDataModelConst 
    {
        public const string GroupTemplatesKey = "Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxReturnServce.GroupTemplatesKey";
        public const string GroupTemplatesSeparator = ";";
        public const string CurrentTaxYearKey = "Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxReturnServce.CurrentTaxYearKey";
    }

    public class TdmRuntime
    {
        private string myId = string.Empty;
        private string myTaxYear = string.Empty;

        public TdmRuntime(string id)
        {
            Id = id;
        }

        public string Id
        {
            get
            {
                return myId;
            }
            set
            {
                myId = value;
            }
        }

        public string TaxYear
        {
            get
            {
                return myTaxYear;
            }
            set
            {
                myTaxYear = value;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj.GetType() != typeof(TdmRuntime))
            {
                return false;
            }

            TdmRuntime castObj = obj as TdmRuntime;
            if (castObj != null)
            {
                if (myId != null)
                {
                    return myId.Equals(castObj.myId);
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            return myId.GetHashCode();
        }

        public static bool operator ==(TdmRuntime obj1, TdmRuntime obj2)
        {
            if ((object)obj1 != null)
            {
                return obj1.Equals(obj2);
            }
            return (object)obj2 == null;
        }

        public static bool operator !=(TdmRuntime obj1, TdmRuntime obj2)
        {
            if ((object)obj1 != null)
            {
                return !obj1.Equals(obj2);
            }
            return (object)obj2 != null;
        }

    }//End of Class TdmRuntime

}//End of Namespace
