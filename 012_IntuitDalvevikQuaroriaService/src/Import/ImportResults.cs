/*
 * Outcome of an import run; Success is 0 and is the default.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Import
{
    public enum ImportResults
    {
        Success,
        HasErrors,
        Failed
    }
}
