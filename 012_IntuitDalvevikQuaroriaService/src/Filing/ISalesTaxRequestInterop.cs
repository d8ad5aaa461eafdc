/*
 * Enums and a contract for sales-tax requests: BuildRequest turns payment, filing and
 * audit-defense choices into a string, and ProcessResponse takes a response string and returns a
 * bool.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
    public enum StateFileRequirement
    {
        None,
        RFF,
        NSS,
        NFR
    }

    public enum StateResidency
    {
        resident,
        nonresident,
        partyear,
        unknown
    }

    /// <summary>
    /// Solo comes first, so it, not None, is the default zero value.
    /// </summary>
    public enum AuditDefenseSelection
    {
        Solo,
        LifeTimeBundle,
        AnnualBundle,
        None
    }

    public interface ISalesTaxRequestInterop
    {
        bool Initialize();
        string BuildRequest(bool payWithCreditCard, bool fileFederal, bool fileState, AuditDefenseSelection auditDefenseSelection);
        bool ProcessResponse(string response);
        void CreateWithoutTaxAmountAndRate();
        void Release();
    }
}
