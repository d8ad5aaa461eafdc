using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
    /// <summary>
    /// Invokes the purchase dialogs for commerce items and states.
    /// </summary>
    public interface IEntitlementPurchase
    {
        /// <summary>
        /// The single-item overload sits alongside the list overload.
        /// </summary>
        EntitlementResponse InvokePurchaseDialog(ICommerceItem item);
        EntitlementResponse InvokePurchaseDialog(IList<ICommerceItem> items);
        /// <summary>
        /// forceStateSelection is passed through to the PurchaseStatesHandler with the same
        /// meaning.
        /// </summary>
        IList<EntitlementItem> PurchaseStates(IList<StateItem> items, bool forceStateSelection);
    }
}
