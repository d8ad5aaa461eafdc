/*
 * Cash or accrual basis, passed to the profit-and-loss and balance sheet report queries.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks
{
    public enum AccountingMethod
    {
        Cash,
        Accrual
    }
}
