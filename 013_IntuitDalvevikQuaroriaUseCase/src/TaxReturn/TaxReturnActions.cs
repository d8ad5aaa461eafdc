/*
 * Two callbacks answer with the strings "kEPRC_True" or "kEPRC_False" rather than a bool, and
 * neither reads its three parameters. Both read the TaxReturnService singleton and resolve an
 * import service from the container. When no import service is registered, the QuickBooks
 * conditions are not applied.
 */
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Quaroria.Service.EasyStep;
using Intuit.Dalvevik.Quaroria.Service.Import;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.UseCase.TaxReturn
{
    public static class TaxReturnActions
    {
        /// <summary>
        /// Starts as true only for an unnamed file that has a federal year-to-year transfer; a
        /// QuickBooks-led import can then veto it.
        /// </summary>
        public static string CanTransferFile(string param1, string param2, string param3)
        {
            bool result = false;
            var taxReturnService = TaxReturnService.Instance;
            if (taxReturnService.HasFederalYearToYearTransfer && taxReturnService.IsUnnamedTaxFile)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            // running quickbook import go directly to the interview instead of home-base
            if (result)
            {
                var importService = Map.Factory.Ioc.TryResolve<IImportService>();
                if (importService != null && importService.UseLeadByQuickBooks)
                {
                    // The veto applies only when the QuickBooks context does not ask to transfer
                    // last year's return and Is1099W2 returns string.Empty.
                    if (!importService.LeadByQBContext.TransferLastYearReturn &&
                        EasyStepActions.Is1099W2() == string.Empty)
                    {
                        result = false;
                    }
                }
            }

            return result ? "kEPRC_True" : "kEPRC_False";
        }

        public static string CheckImportBusinessInfo(string param1, string param2, string param3)
        {
            var taxReturnService = TaxReturnService.Instance;
            var importService = Map.Factory.Ioc.TryResolve<IImportService>();
            // All five conditions must hold, and the null check stops evaluation before
            // LeadByQBContext is read, so a missing import service gives "kEPRC_False".
            if (taxReturnService.IsUnnamedTaxFile && importService != null && importService.UseLeadByQuickBooks &&
                importService.LeadByQBContext.ImportBizInfoFromQB && importService.LeadByQBContext.SelectedCompanyInfo != null)
            {
                return "kEPRC_True";
            }
            return "kEPRC_False";
        }
    }
}
