/*
 * Named integer error codes, so callers compare against constants rather than raw literals.
 */
namespace Intuit.Dalvevik.Quaroria.Service
{
    public static class ErrorValueConst
    {
        public const int ErrorCannotSaveTaxFile = 113;
        public const int ErrorMissingKeyValuePair = 10366;
        public const int ErrorLockedFile = 10522;
    }    
}
