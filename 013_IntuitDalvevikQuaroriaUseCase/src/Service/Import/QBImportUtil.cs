namespace Intuit.Dalvevik.Quaroria.Service.Import.Util
{
    using System.Windows.Forms;
    using Intuit.Dalvevik.Map.Factory;
    using Intuit.Dalvevik.Map.UI;
    using Intuit.Dalvevik.Quaroria.Service.Reporter;

    public static class QBImportUtil
    {
        /// <summary>
        /// Tells the user what went wrong in the import, through the alert service.
        /// </summary>
        public static void ReportError(string message)
        {
            Ioc.Resolve<IAlertService>().Show(new AlertEventArgs(message, MessageBoxButtons.OK, MessageBoxIcon.Warning));
        }
    }
}
