/*
 * Entitlement, pricing and purchase contract. It covers URL getters, the entitled edition and
 * free-state counts, the handling of order responses, and Register methods through which a host
 * plugs in the callbacks from EntitlementDelegates. Most operations take a CommerceContext, and
 * GetGenericContextForCurrentTaxReturn supplies one for the open return.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
    /// <summary>
    /// Service that tracks entitlements, prices and purchases.
    /// </summary>
    public interface IEntitlementService
    {
        string EntitlementPurchaseURL();
        string ECommerceStatePurchaseURL();
        string ECommerceUpgradePurchaseURL();
        string ECommerceRestorePurchaseURL();
        string ECommerceStateEFilePurchaseURL();
        string ECommerceAuditDefensePurchaseURL();
        string ECommerceStateEFileAndADPurchaseURL();
        string EntitlementOrderHistoryURL();
        string ContentTypeHeader { get; }
        EntitlementResponse Response { get; }
        string MachineId { get; }
        /// <summary>
        /// EntitledEdition is read-only, while PersistedEntitledEdition can be set; both use
        /// EditionNames, whose zero value is Undefined.
        /// </summary>
        VariantConst.EditionNames EntitledEdition { get; }
        VariantConst.EditionNames PersistedEntitledEdition { get; set; }
        CommerceContext GetGenericContextForCurrentTaxReturn();
        /// <summary>
        /// A registered GetAvailableFreeStatesHandler has the same no-argument int shape as this
        /// method.
        /// </summary>
        int GetAvailableFreeStates();
        int GetEntitledFreeStates();
        /// <summary>
        /// This takes the response document as a string; ProcessResponseUtil takes an OrderResponse
        /// that is already built, with the same kind of context.
        /// </summary>
        bool ProcessResponse(string doc, CommerceContext context);
        void PersistResponseData();
        EntitlementResponse GetSpecificPrices(CommerceContext context);
        /// <summary>
        /// Returns nothing, unlike GetSpecificPrices, which returns an EntitlementResponse for one
        /// context.
        /// </summary>
        void GetAllPrices(bool forceRemote);
        bool IsEntitled(ICommerceItem item);
        bool IsStateEntitled(string formSetId);
        bool IsUpgradable();
        bool IsTrial();
        void GrantFreeStateEntitlement(string formsetId);
        void SetEntitlement(EntitlementItem item);
        void SetEntitlements(IList<EntitlementItem> items);
        string ContextAsString(CommerceContext context);
        /// <summary>
        /// Returns raw bytes for a context, while ContextAsString renders a context as text.
        /// </summary>
        byte[] RequestPostData(CommerceContext cc);
        ECommerceGetDataResponse GetECommerceData(CommerceContext cc, List<string> data);
        void TaxReturnProjectCreated();
        /// <summary>
        /// Each Register method takes one of the delegate types declared in EntitlementDelegates.
        /// </summary>
        void RegisterPurchaseHandler(PurchaseDialogHandler callback);
        void RegisterPriceHandler(PriceHandler callback);
        void RegisterEntitlementHandler(EntitlementHandler callback);
        void RegisterTaxReturnProjectCreatedHandler(TaxReturnProjectCreatedHandler callback);
        void RegisterInvokeSaveEntitlementsDialogHandler(InvokeSaveEntitlementsDialogHandler callback);
        void RegisterPurchaseStatesHandler(PurchaseStatesHandler callback);
        void RegisterGetAvailableFreeStatesHandler(GetAvailableFreeStatesHandler callback);
        void RegisterIsStateEntitledHandler(IsStateEntitledHandler callback);
        void SetMachineId();
        void InitEntitlementService();
        bool TrackFiling(PrepType prepType);
        bool OfferPhonePurchase(CommerceContext context);
        bool OfferReentitlement(CommerceContext context);
        /// <summary>
        /// The PhoneInfo that VerifyPhoneEntitlement and EndPhoneSession take is the one this
        /// method returns.
        /// </summary>
        PhoneInfo StartPhoneSession(CommerceContext cc);
        bool VerifyPhoneEntitlement(PhoneInfo info);
        void EndPhoneSession(PhoneInfo info);
        string GetSingleItemDescription(CommerceContext cc);
        IList<string> EntitledStatesList();
        IList<EntitlementItem> GetEntitlementsByMessageId(string messageId, string cookies);
        string GetSingleItemPrice(ICommerceItem item);
        bool IsAuditDefenseRTEntitled();
        void DefaultToBasicAlert();
        bool ProcessResponseUtil(OrderResponse orderResponse, CommerceContext context);
        LockedFileEventArgs LockedFileEventArgs { get; set; }
    }
}
