/*
 * Source tag that IEasyStepDebugTrace.PostWebTransaction takes for each posted transaction.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    public enum WebDataSource
    {
        ElectronicFiling,
        Import,
        Network,
        Authenticaiton,
        TaxReturnDataStore       
    }
}
