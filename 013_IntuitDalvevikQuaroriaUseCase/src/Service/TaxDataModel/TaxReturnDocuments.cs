namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Intuit.Dalvevik.Map.Factory;
    using Intuit.Dalvevik.Quaroria.Service.TaxPersistence;

    /// <summary>Asks the use cases to open a return document (ServiceCommands.OpenTaxReturnDocument).</summary>
    public class OpenTaxReturnDocumentEventArgs : EventArgs
    {
        public TaxReturnDocument TaxReturnDocument { get; set; }
    }

    /// <summary>Asks the use cases to close the open return (ServiceCommands.CloseCurrentTaxReturn).</summary>
    public class CloseTaxReturnDocumentEventArgs : EventArgs
    {
        public bool CloseWithoutPromptingForSave { get; set; }

        public bool IsTaxMLReturn { get; set; }
    }

    /// <summary>Asks the use cases to save the open return (ServiceCommands.SaveCurrentTaxReturn), or tells that it was saved.</summary>
    public class SaveTaxReturnDocumentEventArgs : EventArgs
    {
        public TaxReturnProject TaxReturn { get; set; }

        public bool SaveAs { get; set; }

        /// <summary>The format to save in; none (null) saves in the return's own format.</summary>
        public TaxDocumentFormat? SaveAsFormat { get; set; }

        public string TargetFileName { get; set; }
    }

    /// <summary>
    /// The group copies (federal, state, city returns) of a return.
    /// </summary>
    public class GroupCopyViewModel
    {
        private readonly TaxReturnProject taxReturnProject;

        public GroupCopyViewModel(TaxReturnProject taxReturnProject)
        {
            this.taxReturnProject = taxReturnProject;
        }

        /// <summary>
        /// The agency scopes of all its copies together.
        /// </summary>
        public GroupTemplate.AgencyScopeType CopyAgencyScope
        {
            get
            {
                IList<GroupCopy> copies = Ioc.Resolve<ITaxDataModelService>().EnumerateGroupCopies(new EnumerateGroupCopiesContext(this.taxReturnProject));
                return copies.Where(copy => copy.Template != null).Aggregate((GroupTemplate.AgencyScopeType)0, (scope, copy) => scope | copy.Template.AgencyScope);
            }
        }
    }

    /// <summary>
    /// The returns of this user: the list of those saved or opened (the recent files), kept with
    /// the user's preferences, most recent first; and last year's returns in the returns folder,
    /// where Save As puts them (UserPrompts.DefaultDirectory).
    /// </summary>
    public class TaxReturnService : ITaxReturnService
    {
        private const string PriorYearExtensionKey = "Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxReturnService.PriorYearExtension";
        private const string RecentReturnsKey = "Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxReturnService.RecentReturns";
        private static readonly TaxReturnService instance = new TaxReturnService();

        private Action<ReturnInfo> scanCallback;

        public TaxReturnService()
        {
            this.TransferReport = new TransferReportData();
            Intuit.Dalvevik.Quaroria.Kernel.ServiceMediator.EventMediator.Subscribe(Intuit.Dalvevik.Quaroria.Kernel.ServiceEvents.TaxReturnSaved, (sender, e) => this.AddReturn(((SaveTaxReturnDocumentEventArgs)e).TaxReturn.PersistenceName));
        }

        public static TaxReturnService Instance
        {
            get { return instance; }
        }

        /// <summary>Whether last year's returns are found to transfer.</summary>
        public bool HasFederalYearToYearTransfer
        {
            get { return this.TransferableReturns.Count > 0; }
        }

        /// <summary>Whether the open return has not been saved under a name yet.</summary>
        public bool IsUnnamedTaxFile
        {
            get
            {
                TaxReturnProject project = Ioc.Resolve<ITaxDataModelService>().ActiveTaxReturnProject;
                return project != null && string.IsNullOrEmpty(project.PersistenceName);
            }
        }

        public string DirectoryPermissionError { get; set; }

        /// <summary>Last year's returns on this computer.</summary>
        public IList<ReturnInfo> TransferableReturns
        {
            get { return Find(Config(PriorYearExtensionKey, ".taxprior")); }
        }

        /// <summary>Last year's business returns (the same files, the edition decides which the engine reads).</summary>
        public IList<ReturnInfo> TransferableBizReturns
        {
            get { return this.TransferableReturns; }
        }

        public TransferReportData TransferReport { get; private set; }

        public YearToYearComparisonData YearToYearComparison { get; set; }

        private static string Folder
        {
            get { return Intuit.Dalvevik.Map.SystemFix.FolderMapperStrategy.ReplaceMacroFolder(Intuit.Dalvevik.Quaroria.UseCase.UserPrompts.DefaultDirectory); }
        }

        private static string Config(string key, string defaultValue)
        {
            return Intuit.Dalvevik.Map.ConfigManager.GetString(Intuit.Dalvevik.Quaroria.Kernel.Config.ConfigConst.WntaConfiguration, key, defaultValue);
        }

        /// <summary>The returns of the user's list whose file is still there.</summary>
        public IList<ReturnInfo> GetExistingReturns()
        {
            return RecentReturns.Where(System.IO.File.Exists).Select(file => new ReturnInfo(file, string.Empty, string.Empty)).ToList();
        }

        /// <summary>Enters a return saved or opened at the top of the user's list.</summary>
        public void AddReturn(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                RecentReturns = new[] { fileName }.Concat(RecentReturns.Where(file => file != fileName));
            }
        }

        /// <summary>
        /// Hands each of last year's returns to the callback.
        /// </summary>
        public void StartScanForTransferableReturns(Action<ReturnInfo> callBack)
        {
            this.scanCallback = callBack;
            foreach (ReturnInfo info in Find(Config(PriorYearExtensionKey, ".taxprior")))
            {
                this.scanCallback?.Invoke(info);
            }
        }

        public void EndScanForTransferableReturns()
        {
            this.scanCallback = null;
        }

        public bool TransferReturn(string fileName)
        {
            TransferTaxReturnProjectContext context = new TransferTaxReturnProjectContext(Ioc.Resolve<ITaxDataModelService>().ActiveTaxReturnProject) { FileNameToTransfer = fileName, TransferYearOverYear = true };
            return Ioc.Resolve<ITransferReturnService>().TransferReturn(context);
        }

        /// <summary>
        /// Takes the return off the user's list; the file stays (the caller deletes it when asked).
        /// </summary>
        public bool DeleteReturn(string fileName, string templateId)
        {
            RecentReturns = RecentReturns.Where(file => file != fileName);
            return true;
        }

        public TaxFileFormat GetLatestTaxFileFormat()
        {
            return TaxFileFormat.TaxContainer;
        }

        private static IEnumerable<string> RecentReturns
        {
            get { return Intuit.Dalvevik.Map.ConfigManager.GetString(Intuit.Dalvevik.Quaroria.Kernel.Config.ConfigConst.WntaPreferences, RecentReturnsKey, string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries); }
            set { Intuit.Dalvevik.Map.ConfigManager.SetString(Intuit.Dalvevik.Quaroria.Kernel.Config.ConfigConst.WntaPreferences, RecentReturnsKey, string.Join("|", value)); }
        }

        private static IList<ReturnInfo> Find(string extension)
        {
            string folder = Folder;
            if (!System.IO.Directory.Exists(folder))
            {
                return new List<ReturnInfo>();
            }

            return new System.IO.DirectoryInfo(folder).GetFiles("*" + extension)
                .Where(file => file.Extension == extension)
                .Select(file => new ReturnInfo(System.IO.Path.GetFileNameWithoutExtension(file.Name), file.LastWriteTime.ToShortDateString(), file.FullName, string.Empty, false, string.Empty))
                .ToList();
        }
    }
}
