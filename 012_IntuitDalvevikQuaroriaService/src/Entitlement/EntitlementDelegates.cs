/*
 * Callback signatures for host-supplied entitlement behavior; eight of them match the Register
 * methods of IEntitlementService.
 */
using System.Collections.Generic;
using System.Collections;

namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
    public delegate EntitlementResponse PriceHandler(IList<ICommerceItem> items);
    /// <summary>
    /// This has the same signature as PriceHandler but is a distinct delegate type, so one cannot
    /// be assigned where the other is expected without wrapping it.
    /// </summary>
    public delegate EntitlementResponse PurchaseDialogHandler(IList<ICommerceItem> items);
    public delegate bool EntitlementHandler(ICommerceItem item);
    public delegate void InvokeSaveEntitlementsDialogHandler();
    public delegate bool IsStateEntitledHandler(string formSetId);
    public delegate IList<EntitlementItem> PurchaseStatesHandler(IList<StateItem> items, bool forceStateSelection);
    public delegate void AllPricesHandler();
    public delegate void TaxReturnProjectCreatedHandler();
    public delegate int GetAvailableFreeStatesHandler();
    public delegate void SetEntitlementHandler(EntitlementItem item);
    public delegate bool TrackFilingHandler(PrepType prepType);
}
