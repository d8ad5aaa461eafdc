/*
 * Application identity with two values, and TurboTaxWindows is the default.
 */
namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    public enum ApplicationID
    {
        TurboTaxWindows,
        Other
    }
}
