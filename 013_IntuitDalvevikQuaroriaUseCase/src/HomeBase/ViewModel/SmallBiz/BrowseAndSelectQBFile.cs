using System;
using System.IO;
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
    /// Defines a search strategy for finding QuickBooks files.
    /// </summary>
    public class BrowseAndSelectQBFile : BrowseAndSelectFile
    {
        /// <summary>
        /// The search algorithm for looking for QuickBooks files using
        /// the Microsoft OpenFileDialog DefaultExtension and Filter properties.
        /// </summary>
        /// <param name="startWith">Not used</param>
        /// <returns></returns>
        public string GetUserSelectedFile(string startWith)
        {
            // Empty means the dialog was cancelled or returned no result.
            string selectedFile = string.Empty;

            // Starts in the user's Documents folder.
            string OfdDefaultDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string OfdDefaultExt = "QuickBooks Files (*.qbw; *.qba)|*.qbw; *.qba|All Files (*.*)|*.*";
            string OfdFilter = OfdDefaultExt;

            // Find and prompt with OpenFileDialog with search criteria
            var openFileDlg = new OpenFileDialog();
            openFileDlg.InitialDirectory = OfdDefaultDir;
            // DefaultExt gets the whole filter string instead of a bare extension; what the dialog
            // does with it is up to OpenFileDialog.
            openFileDlg.DefaultExt = OfdDefaultExt;
            openFileDlg.Filter = OfdFilter;
            openFileDlg.Title = "Select your QuickBooks File";
            openFileDlg.SupportMultiDottedExtensions = true;
            openFileDlg.ValidateNames = true;

            var proxy = new CommonDialogPromptProxy(openFileDlg);
            // The dialog is shown through the mediator, which returns its DialogResult boxed as an
            // object, or null.
            var result = UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DialogPrompt, proxy, new System.EventArgs());
            if (result != null && DialogResult.OK == (DialogResult)result)
            {
                selectedFile = openFileDlg.FileName;
            }

            return selectedFile;
        }
    }
}
