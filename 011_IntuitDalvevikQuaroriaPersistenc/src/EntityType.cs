/*
 * Lists the document kinds a container can hold. Each member carries a StringValue path, and each
 * numeric value is set explicitly.
 */
namespace Intuit.Dalvevik.Quaroria.Persistence
{
    public enum EntityType
    {
        [StringValue("/tax/income/individual/taxreturn/taxml")]
        TAXML = 0,
        [StringValue("/tax/income/individual/taxreturn/po")]
        PO = 1,
        [StringValue("/tax/income/individual/taxreturn/efile")]
        EFILE = 2,
        [StringValue("/tax/income/individual/taxreturn/experience/turbotax/xml")]
        FUEGO_DASUE = 3
    }
}
