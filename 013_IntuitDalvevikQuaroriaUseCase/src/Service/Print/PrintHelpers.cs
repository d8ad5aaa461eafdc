namespace Intuit.Dalvevik.Quaroria.Service.Print
{
    using System;
    using System.IO;
    using Intuit.Dalvevik.Map;

    public static class SaveToPdfPrompt
    {
        /// <summary>The folder of the print previews (PDF files made to show a return before printing).</summary>
        public static string PreviewFolder
        {
            get { return Path.Combine(Path.GetTempPath(), "Quaroria.PrintPreview"); }
        }

        /// <summary>
        /// Deletes the print previews left over; a file still open is left.
        /// </summary>
        public static void CleanPreviewFiles()
        {
            if (!Directory.Exists(PreviewFolder))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(PreviewFolder, "*.pdf"))
            {
                try
                {
                    File.Delete(file);
                }
                catch (IOException e)
                {
                    Logger.Instance().Warn("Print preview " + file + " not deleted: " + e.Message);
                }
            }
        }
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.Import
{
    using System.IO;
    using System.Windows.Forms;
    using Intuit.Dalvevik.Map.Factory;
    using Intuit.Dalvevik.Map.UI;
    using Intuit.Dalvevik.Quaroria.Service.Reporter;

    public static class HandleTransferException
    {
        /// <summary>
        /// Tells the user that last year's return could not be transferred, naming the file.
        /// </summary>
        public static void DisplayErrorMessage(string fileName, string message)
        {
            string prompt = message + System.Environment.NewLine + Path.GetFileName(fileName);
            Ioc.Resolve<IAlertService>().Show(new AlertEventArgs(prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning));
        }
    }
}
