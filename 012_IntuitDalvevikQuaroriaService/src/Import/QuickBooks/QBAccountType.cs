/*
 * QuickBooks account categories. Income is 0 and is the default; Unknown is the last value, not
 * zero.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks
{
    public enum QBAccountType
    {
        Income,
        Expense,
        CostOfGoodsSold,
        CurrentAsset,
        FixedAsset,
        OtherAsset,
        CurrentLiability,
        OtherLiability,
        Equity,
        Unknown
    }
}
