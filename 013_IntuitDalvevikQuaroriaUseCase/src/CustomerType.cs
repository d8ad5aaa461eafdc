namespace Intuit.Dalvevik.Quaroria.UseCase
{
    /// <summary>
    /// Whether the user had the product last year (returning), only in an earlier year (skip), or
    /// never (new).
    /// </summary>
    public enum CustomerType
    {
        NewCustomer,
        ReturningCustomer,
        SkipCustomer
    }
}
