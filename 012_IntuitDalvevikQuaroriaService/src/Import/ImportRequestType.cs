/*
 * Kinds of remote request passed to IImportService.GetResponse. The members have no explicit
 * values, so their numbers follow declaration order.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Import
{
    public enum ImportRequestType
    {
        PDF,
        RegistryChecksum,
        RegistryFIInfo,
        RegistryFIIDetail,
        DSRegistryChecksum,
        DSRegistryEINLookup,
        DSRegistryFIISummary,
        Recaptcha,
        Proxy,
		MintAuth,
        EIN,
        ItsDeductible
    }
}
