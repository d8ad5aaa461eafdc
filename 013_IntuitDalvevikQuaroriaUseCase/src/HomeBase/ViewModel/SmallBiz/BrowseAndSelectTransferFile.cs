/*
 * Shows an open-file dialog for picking a transfer file and returns the chosen path, or an empty
 * string when nothing is picked. The extension filter is read from configuration, with
 * UserPrompts.DefaultTransferExtension passed as the default. The starting folder comes from
 * TaxReturnUseCaseController.DefaultDirectory. The dialog is shown by publishing a DialogPrompt
 * command through the use-case mediator rather than by calling ShowDialog here.
 */
using System.Text;
using System.Windows.Forms;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Base.Config;
using Intuit.Dalvevik.Map.UI.WinForm;
using Intuit.Dalvevik.Quaroria.Kernel.Config;
using Intuit.Dalvevik.Quaroria.Presentation;
using Intuit.Dalvevik.Quaroria.PresentationServices.LeadByQB;
using Intuit.Dalvevik.Quaroria.UseCase.TaxReturn;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    /// <summary>
    /// Defines a search strategy for finding transfer files.
    /// </summary>
    public class BrowseAndSelectTransferFile : BrowseAndSelectFile
    {
        /// <summary>
        /// The search algorithm for looking for transfer files using
        /// the Microsoft OpenFileDialog DefaultExtension and Filter properties.
        /// </summary>
        /// <param name="startWith">Not used</param>
        /// <returns></returns>
        public string GetUserSelectedFile(string startWith)
        {
            string selectedFile = string.Empty;

            IImmutableConfiguration configuration = ConfigManager.GetConfiguration(ConfigConst.WntaConfiguration);
            string DefaultTransferExtension = configuration.GetString("Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.DefaultTransferExtension", UserPrompts.DefaultTransferExtension);

            string OfdDefaultDir = TaxReturnUseCaseController.DefaultDirectory;
            string OfdDefaultExt = DefaultTransferExtension;
            // The same string feeds both DefaultExt and Filter, so it must be in OpenFileDialog
            // filter form (description|pattern); otherwise setting Filter throws
            // ArgumentException.
            string OfdFilter = DefaultTransferExtension;

            // Find and prompt with OpenFileDialog with search criteria
            var openFileDlg = new OpenFileDialog();
            openFileDlg.InitialDirectory = OfdDefaultDir;
            openFileDlg.DefaultExt = OfdDefaultExt;
            openFileDlg.Filter = OfdFilter;
            openFileDlg.Title = UserPrompts.OpenDialogTitle;
            openFileDlg.SupportMultiDottedExtensions = true;
            openFileDlg.ValidateNames = true;
            
            var proxy = new CommonDialogPromptProxy(openFileDlg);
            // The mediator's handler shows the dialog, and its result must box a DialogResult
            // because it is cast directly. A null result, or anything other than OK (such as
            // Cancel), leaves selectedFile empty.
            var result = UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DialogPrompt, proxy, new System.EventArgs());
            if (result != null && DialogResult.OK == (DialogResult)result)
            {
                selectedFile = openFileDlg.FileName;
            }

            return selectedFile;
        }
    }
}
