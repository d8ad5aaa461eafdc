/*
 * Success, failure or cancel outcome; Success is 0 and is the default.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Import
{
    public enum ImportStatus
    {
        Success,
        Failure,
        Cancel
    }
}
