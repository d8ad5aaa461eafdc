/*
 * Kinds of unreachable item, from diagnostic and review items to e-file; DiagnosticItem is 0 and
 * is the default.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    public enum UnreachableTypes
    {
        DiagnosticItem, DiagnosticAction, ReviewItem,
        Category, FormFieldAction, efile, other,
    }
}
