namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using Intuit.Dalvevik.Map.Mediator;
    using Intuit.Dalvevik.Map.ViewModel;
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

    /// <summary>
    /// The views of the home screen (the return manager) that HomeBaseUseCaseController shows.
    /// </summary>
    public enum TRMView
    {
        Normal,
        Amend,
        Extend,
        GroupSelect,
        ScheduleC,
        GuideMe,
        PrepareW21099,
        Registration,
        ConfirmNewUser,
        StartLeadByQB,
        NoQBFileFound,
        OneQBFileFound,
        ManyQBFilesFound,
        ImportBizInfo,
        ConfirmEntityType,
        TransferNoPYFileFound,
        TransferOnePYFileFound,
        TransferManyPYFilesFound,
        PopToPreviousView,
    }

    /// <summary>
    /// Asks the home screen to show another view.
    /// </summary>
    public class ActivateTRMViewEventArgs : EventArgs
    {
        public ActivateTRMViewEventArgs(TRMView newView)
        {
            this.NewView = newView;
        }

        public TRMView NewView { get; private set; }
    }

    /// <summary>
    /// The base of the home screen's view models.
    /// </summary>
    public abstract class HomeBaseCommonViewModel : ViewModelBase
    {
    }

    /// <summary>
    /// One return in the home screen's lists.
    /// </summary>
    public class TRMFileInfoItem
    {
        public TRMFileInfoItem(ReturnInfo info, string iconPath)
        {
            this.FullFileName = info.FileName;
            this.DisplayName = info.DisplayName;
            this.StatusText = info.StatusText;
            this.ModDate = info.ModDate;
            this.IconPath = iconPath;
        }

        public string FullFileName { get; private set; }

        public string DisplayName { get; private set; }

        public string StatusText { get; private set; }

        public string ModDate { get; private set; }

        public string IconPath { get; private set; }
    }

    /// <summary>
    /// A home screen view that lists the user's existing returns, each with the icon of its filing
    /// status.
    /// </summary>
    public abstract class FileListViewModel : TaxReturnManagerBaseViewModel
    {
        public const string BlankImagePath = "pack://application:,,,/Intuit.Dalvevik.Quaroria.UseCase;component/HomeBase/Images/Blank.png";
        public const string StatusPendingIcon = "pack://application:,,,/Intuit.Dalvevik.Quaroria.UseCase;component/HomeBase/Images/StatusPending.png";
        protected const string AcceptedIcon = "pack://application:,,,/Intuit.Dalvevik.Quaroria.UseCase;component/HomeBase/Images/Accepted.png";
        protected const string RejectedIcon = "pack://application:,,,/Intuit.Dalvevik.Quaroria.UseCase;component/HomeBase/Images/Rejected.png";
        protected const string CheckEfileIcon = StatusPendingIcon;
        protected const string PrintedForFilingIcon = "pack://application:,,,/Intuit.Dalvevik.Quaroria.UseCase;component/HomeBase/Images/Printed.png";
        protected const string NotPrintedOrEfiledIcon = BlankImagePath;

        protected TaxReturnPresenter taxReturnPresenter;

        private ObservableCollection<TRMFileInfoItem> existingReturns;

        private TRMFileInfoItem selectedReturn;

        protected FileListViewModel()
        {
            this.taxReturnPresenter = new TaxReturnPresenter();
        }

        /// <summary>
        /// The returns that the view lists, read once.
        /// </summary>
        public ObservableCollection<TRMFileInfoItem> ExistingReturns
        {
            get
            {
                if (this.existingReturns == null)
                {
                    this.existingReturns = new ObservableCollection<TRMFileInfoItem>(
                        this.GetExistingReturns().Select(info => new TRMFileInfoItem(info, this.GetIconPath(info.StatusText))));
                }

                return this.existingReturns;
            }
        }

        public bool ContainsExistingReturns
        {
            get { return this.ExistingReturns.Count > 0; }
        }

        /// <summary>
        /// The return selected in the list; the view asks again whether Continue can run.
        /// </summary>
        public TRMFileInfoItem SelectedReturn
        {
            get
            {
                return this.selectedReturn;
            }

            set
            {
                this.selectedReturn = value;
                this.OnPropertyChanged("ContinueReturnCommand");
            }
        }

        /// <summary>
        /// Whether the user keeps returns in the cloud store too.
        /// </summary>
        protected bool IsBackupToCloudEnabled
        {
            get
            {
                var cloudStore = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<Intuit.Dalvevik.Quaroria.Service.CloudStore.ICloudStoreService>();
                return cloudStore != null && cloudStore.IsBackupToCloudEnabled();
            }
        }

        /// <summary>
        /// Opens the given return (else the selected one) in this view's mode; it can't run without one.
        /// </summary>
        public ICommand ContinueReturnCommand
        {
            get
            {
                return new RelayCommand<TRMFileInfoItem>(
                    item => UseCaseMeditor.CommandMediator.Publish(
                        UseCaseCommands.OpenTaxReturn, this, new OpenTaxReturnEventArgs((item ?? this.SelectedReturn).FullFileName, this.GetReturnMode())),
                    item => (item ?? this.SelectedReturn) != null);
            }
        }

        /// <summary>
        /// Reads the returns again (after one is deleted); nothing stays selected.
        /// </summary>
        public void RefreshExistingReturns()
        {
            this.existingReturns = null;
            this.selectedReturn = null;
            this.OnPropertyChanged(null);
        }

        public abstract string GetIconPath(string statusText);

        protected virtual IList<ReturnInfo> GetExistingReturns()
        {
            return this.taxReturnPresenter.GetExistingReturns();
        }
    }
}
