/*
 * Commerce enums and the item contract used by the entitlement delegates and the entitlement
 * service.
 */
using System.Diagnostics.CodeAnalysis;

namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
    /// <summary>
    /// Passed to TrackFilingHandler and to IEntitlementService.TrackFiling.
    /// </summary>
    public enum PrepType { print, efile, unkown } // want this value in 2 TPS sources but not DLL public interfaces
    public enum PaymentMethod { Unpaid, CreditCard, RefundTransfer, Included, Phone };
    public enum TransactionSubType { individual, all, entitlement, paymenthistory };
    public enum TransactionType { purchase, price, history, reporting, freeorder };
    /// <summary>
    /// Values follow declaration order from zero, so inserting a member shifts every later value.
    /// </summary>
    public enum ProductType
    {
        tt_state,
        tt_audit_defense,
        tt_upgrade,
        tt_fed_efile,
        tt_state_efile,
        tt_state_efile_ext,
        tt_trial,
        tt_fed_prep,
        tt_state_prep,
        tt_state_prep_ext,
        tt_free_prep,
        tt_refund_transfer,
        tt_fed_rt_prep,
        tt_state_rt_efile,
        tt_state_rt_efile_ext,
        tt_audit_defense_rt,
        tt_registration,
        tt_audit_defense_bundle_lifetime,
        tt_audit_defense_bundle_oneyear
    };
    public enum UpgradeType { to_deluxe, to_premier, to_homeandbusiness };
    public enum EntitlementSource { REGISTRATION, ORDER };

    /// <summary>
    /// A purchasable item: its product type, a long and a short description, and an enumerator over
    /// its key/value entries.
    /// </summary>
    public interface ICommerceItem
    {
       ProductType GetProductType { get; }
        string Description { get; }
        string ShortDescription { get; }
        System.Collections.IDictionaryEnumerator GetDictionaryEnumerator { get; }
    }

    public enum EntitlementScope { Install, Per_return }
}
