/*
 * Ways an account's expense may be split; None is 0 and is the default.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks
{
    public enum AccountSplitType
    {
        None,
        SplitInsuranceExpense,
        SplitMealsEntertainmentExpense,
        SplitTaxExpense
    }
}
