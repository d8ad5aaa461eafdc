/*
 * Where an import starts from; passed to IImportService.StartImport.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Import
{
    public enum ImportStartType
    {
        FromInterview,
        FromAccountSoftware,
        FromFinancialPartner,
        FromItsDeductibleOnline
    }
}
