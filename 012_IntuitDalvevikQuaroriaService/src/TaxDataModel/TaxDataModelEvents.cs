/*
 * Holds one compile-time string constant that names the calc shutdown exception event.
 */
namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    public class TaxDataModelEvents
    {
        public const string CalcShutdownException = "Intuit.Dalvevik.Quaroria.Service.TaxDataModelEvents.CalcShutdownException";
    }
}
