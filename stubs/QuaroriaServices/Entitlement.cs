// Stand-in for the entitlement and purchase service (the store can't be had): the product is a trial, nothing is paid for, and a purchase is never made; the trial checks stay in force.
namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public class EntitlementService : IEntitlementService, IEntitlementPurchase
    {
        private static readonly EntitlementService instance = new EntitlementService();

        private readonly List<EntitlementItem> entitlements = new List<EntitlementItem>();
        private PurchaseDialogHandler purchaseHandler;
        private EntitlementHandler entitlementHandler;
        private IsStateEntitledHandler isStateEntitledHandler;
        private TaxReturnProjectCreatedHandler taxReturnProjectCreatedHandler;

        public static EntitlementService Instance
        {
            get { return instance; }
        }

        public string ContentTypeHeader { get; set; }

        public EntitlementResponse Response { get; set; }

        public string MachineId { get; set; }

        public VariantConst.EditionNames EntitledEdition { get; set; }

        public VariantConst.EditionNames PersistedEntitledEdition { get; set; }

        public LockedFileEventArgs LockedFileEventArgs { get; set; }

        public string EntitlementPurchaseURL() { return string.Empty; }

        public string ECommerceStatePurchaseURL() { return string.Empty; }

        public string ECommerceUpgradePurchaseURL() { return string.Empty; }

        public string ECommerceRestorePurchaseURL() { return string.Empty; }

        public string ECommerceStateEFilePurchaseURL() { return string.Empty; }

        public string ECommerceAuditDefensePurchaseURL() { return string.Empty; }

        public string ECommerceStateEFileAndADPurchaseURL() { return string.Empty; }

        public string EntitlementOrderHistoryURL() { return string.Empty; }

        public CommerceContext GetGenericContextForCurrentTaxReturn() { return default(CommerceContext); }

        public int GetAvailableFreeStates() { return default(int); }

        public int GetEntitledFreeStates() { return default(int); }

        public bool ProcessResponse(string doc, CommerceContext context) { return false; }

        public void PersistResponseData() { }

        public EntitlementResponse GetSpecificPrices(CommerceContext context) { return new EntitlementResponse(); }

        public void GetAllPrices(bool forceRemote) { }

        public bool IsEntitled(ICommerceItem item) { return this.entitlementHandler != null && this.entitlementHandler(item); }

        public bool IsStateEntitled(string formSetId) { return this.isStateEntitledHandler != null && this.isStateEntitledHandler(formSetId); }

        public bool IsUpgradable() { return false; }

        public bool IsTrial() { return !this.entitlements.Exists(item => !item.Trial); }

        public void GrantFreeStateEntitlement(string formsetId) { }

        public void SetEntitlement(EntitlementItem item) { this.entitlements.Add(item); }

        public void SetEntitlements(IList<EntitlementItem> items) { this.entitlements.AddRange(items); }

        public string ContextAsString(CommerceContext context) { return string.Empty; }

        public byte[] RequestPostData(CommerceContext cc) { return default(byte[]); }

        public ECommerceGetDataResponse GetECommerceData(CommerceContext cc, List<string> data) { return default(ECommerceGetDataResponse); }

        public void TaxReturnProjectCreated() { this.taxReturnProjectCreatedHandler?.Invoke(); }

        public void RegisterPurchaseHandler(PurchaseDialogHandler callback) { this.purchaseHandler = callback; }

        public void RegisterPriceHandler(PriceHandler callback) { }

        public void RegisterEntitlementHandler(EntitlementHandler callback) { this.entitlementHandler = callback; }

        public void RegisterTaxReturnProjectCreatedHandler(TaxReturnProjectCreatedHandler callback) { this.taxReturnProjectCreatedHandler = callback; }

        public void RegisterInvokeSaveEntitlementsDialogHandler(InvokeSaveEntitlementsDialogHandler callback) { }

        public void RegisterPurchaseStatesHandler(PurchaseStatesHandler callback) { }

        public void RegisterGetAvailableFreeStatesHandler(GetAvailableFreeStatesHandler callback) { }

        public void RegisterIsStateEntitledHandler(IsStateEntitledHandler callback) { this.isStateEntitledHandler = callback; }

        public void SetMachineId() { this.MachineId = Environment.MachineName; }

        public void InitEntitlementService() { }

        public bool TrackFiling(PrepType prepType) { return false; }

        public bool OfferPhonePurchase(CommerceContext context) { return false; }

        public bool OfferReentitlement(CommerceContext context) { return false; }

        public PhoneInfo StartPhoneSession(CommerceContext cc) { return default(PhoneInfo); }

        public bool VerifyPhoneEntitlement(PhoneInfo info) { return false; }

        public void EndPhoneSession(PhoneInfo info) { }

        public string GetSingleItemDescription(CommerceContext cc) { return string.Empty; }

        public IList<string> EntitledStatesList() { return new List<string>(); }

        public IList<EntitlementItem> GetEntitlementsByMessageId(string messageId, string cookies) { return new List<EntitlementItem>(); }

        public string GetSingleItemPrice(ICommerceItem item) { return string.Empty; }

        public bool IsAuditDefenseRTEntitled() { return false; }

        public void DefaultToBasicAlert() { }

        public bool ProcessResponseUtil(OrderResponse orderResponse, CommerceContext context) { return false; }

        public EntitlementResponse InvokePurchaseDialog(ICommerceItem item) { return this.InvokePurchaseDialog(new List<ICommerceItem> { item }); }

        public EntitlementResponse InvokePurchaseDialog(IList<ICommerceItem> items) { return this.purchaseHandler == null ? new EntitlementResponse() : this.purchaseHandler(items); }

        public IList<EntitlementItem> PurchaseStates(IList<StateItem> items, bool forceStateSelection) { return new List<EntitlementItem>(); }
    }

    /// <summary>
    /// The purchase side of the store: no purchase can be made, so every answer is unpaid.
    /// </summary>
    public static class EntitlementPresenter
    {
        public static bool EntitlmentHandler(ICommerceItem item)
        {
            return false;
        }

        public static bool IsStateEntitled(string formSetId)
        {
            return false;
        }

        public static EntitlementResponse InvokePurchaseDialog(IList<ICommerceItem> items)
        {
            return new EntitlementResponse();
        }

        public static EntitlementResponse PriceHandler(IList<ICommerceItem> items)
        {
            return new EntitlementResponse();
        }

        public static IList<EntitlementItem> PurchaseStatesHandler(IList<StateItem> items, bool forceStateSelection)
        {
            return new List<EntitlementItem>();
        }

        public static int GetAvailableFreeStatesHandler()
        {
            return 0;
        }

        public static void TaxReturnProjectCreatedHandler()
        {
        }

        public static void InvokeSaveEntitlementsDialogHandler()
        {
        }
    }
}
