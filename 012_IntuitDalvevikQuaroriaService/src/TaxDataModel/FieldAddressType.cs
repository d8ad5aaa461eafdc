/*
 * Picks Generic or EFAddress naming for NamedValue and GetNamedFieldAddress lookups.
 */
namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    public enum FieldAddressType
    {
        Generic,
        EFAddress
    }
}
