// Stand-in for the print service (it renders forms to a printer or PDF; no renderer here): nothing is printed.
namespace Intuit.Dalvevik.Quaroria.Service.Print
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
    using Intuit.Dalvevik.Quaroria.Service.Forms;

    public class PrintManager : IPrintManager
    {
        /// <summary>Registers the print manager as the IPrintManager.</summary>
        public static void RegisterInstance()
        {
            // Each call registers a fresh PrintManager whose print, save and view methods have
            // empty bodies, so nothing is rendered, where the print service renders forms.
            Intuit.Dalvevik.Map.Factory.Ioc.Register<IPrintManager>(new PrintManager());
        }


        public int PrintReturnFlagCount { get; set; }

        public void Initialize() { }

        public void AddPrintReturnFlag() { }

        public void Release() { }

        public void ShowSaveWindow(PrintSelections selection, bool isFilingOnly = false, List<string> selectedFormsets = null) { }

        public void ShowPrintWindow(PrintSelections selection, bool isFilingOnly = false, List<string> selectedFormsets = null) { }

        public void View(PrintSelections selection, List<string> selectedFormsets) { }

        public void InterviewPrintControlHandler(int controlId, string buttonText) { }

        public void SaveEFilePaperwork() { }

        public void PrintEFilePaperwork() { }

        public void PrintEFilePaperwork(string formsetId) { }

        public bool ContinuePrintingWithErrors(List<string> formsetIds) { return false; }

        public void View(string pdfFileName) { }
    }
}
