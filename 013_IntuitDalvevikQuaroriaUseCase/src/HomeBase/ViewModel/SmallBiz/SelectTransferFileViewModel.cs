/*
 * Backs the screen that offers earlier business returns for transfer. The constructor turns each
 * transferable return from the tax return service into a TransferFileInfo row with a form label
 * and preselects the first row. A row's transfer command, or a browsed file path, is handed to a
 * new TransferHelper, which does the transfer. Skipping records how many files were listed and
 * moves to StartLeadByQB. TransferFileInfo holds the display data for one row and decides whether
 * its transfer button shows.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.UI;

using Intuit.Dalvevik.Quaroria.Service;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.Service.Import.Util;
using Intuit.Dalvevik.Quaroria.UseCase.Commands;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    public class SelectTransferFileViewModel : LeadByQBBaseViewModel
    {
        private const string Form1065 = "Form 1065";
        private const string Form1120 = "Form 1120";
        private const string Form1120S = "Form 1120S";
        private const string Form1041 = "Form 1041";

        public SelectTransferFileViewModel()
        {
            // When the service does not resolve, the list stays empty, nothing is selected and the
            // single-file flag is false.
            ITaxReturnService myTaxReturnModel = Ioc.TryResolve<ITaxReturnService>();
            
            if (myTaxReturnModel != null)
            {
                foreach (ReturnInfo returnInfo in myTaxReturnModel.TransferableBizReturns)
                {
                    // ReturnInfo.FileName is passed in as the row's file path. TransferFileInfo
                    // derives the short name and the last write time from that path.
                    ReturnInfoCollection.Add(new TransferFileInfo(returnInfo.FileName, GetTaxFormString(returnInfo.TemplateId)));
                }
            }

            BrowseFileStrategy = new BrowseAndSelectTransferFile();

            if (ReturnInfoCollection.Count >= 1)
            {
                UserSelectedTransferFileFromList = ReturnInfoCollection.First();
            }

            // True only when there is exactly one row.
            IsSingleTransferFileFound = ReturnInfoCollection.Count == 1;
        }

        private TransferFileInfo myUserSelectedTransferFileFromList;
        public TransferFileInfo UserSelectedTransferFileFromList
        {
            get { return myUserSelectedTransferFileFromList; }
            set
            {
                myUserSelectedTransferFileFromList = value;
                OnPropertyChanged("UserSelectedTransferFileFromList");
            }
        }

        private ObservableCollection<TransferFileInfo> myReturnInfoCollection = new ObservableCollection<TransferFileInfo>();

        public ObservableCollection<TransferFileInfo> ReturnInfoCollection
        {
            get { return myReturnInfoCollection; }
            set { myReturnInfoCollection = value; }
        }

        private bool myIsSingleTransferFileFound;
        public bool IsSingleTransferFileFound
        {
            get
            {
                return myIsSingleTransferFileFound;
            }
            set
            {
                myIsSingleTransferFileFound = value;
                OnPropertyChanged("IsSingleTransferFileFound");
            }
        }
        private RelayCommand<TransferFileInfo> myTransferReturnCommand;

        public ICommand TransferReturnCommand
        {
            get
            {
                if (myTransferReturnCommand == null)
                    myTransferReturnCommand = new RelayCommand<TransferFileInfo>(o => ExecuteTransferReturnCommand(o));
                return myTransferReturnCommand;
            }
        }

        private void ExecuteTransferReturnCommand(TransferFileInfo param)
        {
            // A null parameter is ignored, so a binding that supplies no row does nothing.
            if (param == null) return;

            var ft = new TransferHelper();
            ft.DoTransfer(param.FilePath);
        }

        protected override void ExecuteBrowseFilesCommand()
        {
            base.ExecuteBrowseFilesCommand();
            // The browsed path goes straight to the transfer. Unlike the QB file screens, this
            // view applies no extension check.
            if (!string.IsNullOrEmpty(this.UserSelectedFileName))
            {
                var ft = new TransferHelper();
                ft.DoTransfer(this.UserSelectedFileName);
            }
        }

        protected override void ExecuteSkipCommand()
        {
            var metricsParms = new Dictionary<string, string>();
            // The count is sent as text, so three listed files give "3", and the metric is
            // published before navigating.
            metricsParms["NumOfTxfrFilesFound"] = ReturnInfoCollection.Count.ToString();
            var metricsArgs = new MetricsAggregatorEventArgs("LBQ.SkipTransfer", metricsParms);
            UseCaseMeditor.EventMediator.Publish(UseCaseEvents.MetricsEvent, null, metricsArgs);

            Logger.Instance().Trace("Continue Without Transfer from 'Select Transfer File View Model'");
            var args = new ActivateTRMViewEventArgs(TRMView.StartLeadByQB);
            base.ActivateTRMView(this, args);
        }

        private string GetTaxFormString(string templateId)
        {
            string taxForm = "Unknown";
            // The base GetTaxFormType maps the template id to a form type. FormNone, FormOther and
            // any unmatched value keep "Unknown", so the label is never empty.
            switch (GetTaxFormType(templateId))
            {
                case TaxFormType.Form1065:
                    taxForm = Form1065;
                    break;
                case TaxFormType.Form1120S:
                    taxForm = Form1120S;
                    break;
                case TaxFormType.Form1120:
                    taxForm = Form1120;
                    break;
                case TaxFormType.Form1041:
                    taxForm = Form1041;
                    break;
                case TaxFormType.FormNone:
                case TaxFormType.FormOther:
                default:
                    break;
            }

            return taxForm;
        }

    }

    /// <summary>
    /// Display data for one transfer row, set once in the constructor and read-only afterwards.
    /// </summary>
    public class TransferFileInfo
    {
        public string FileName { get; private set; }
        public string TaxForm { get; private set; }
        public string LastModDate { get; private set; }
        public Visibility TransferButtonVisibility { get; private set; }

        public string FilePath { get; private set; }

        public TransferFileInfo(string filePath, string taxForm)
        {
            FilePath = filePath;
            FileInfo fileInfo = new FileInfo(filePath);
            FileName = fileInfo.Name;
            TaxForm = taxForm;
            // The date is the file's last write time formatted with DateTime.ToString, so its
            // format follows the current culture.
            LastModDate = fileInfo.LastWriteTime.ToString();

            // The button shows only when the name, form and date are all non-empty. Otherwise it
            // is Hidden, which keeps its space in the layout.
            if (!string.IsNullOrEmpty(FileName) && !string.IsNullOrEmpty(TaxForm) && !string.IsNullOrEmpty(LastModDate))
            {
                TransferButtonVisibility = Visibility.Visible;
            }
            else
            {
                TransferButtonVisibility = Visibility.Hidden;
            }
        }
    }
}
