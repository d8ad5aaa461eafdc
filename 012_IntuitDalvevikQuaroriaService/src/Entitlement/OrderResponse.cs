/*
 * Plain data holders for an order response that lists entitled line items and a billing address.
 * The list and address are null until assigned.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
    public class OrderResponse
    {
        public string type { get; set; }
        public List<LineItem> entitledItems { get; set; }
        public CommerceContext.Address billingAddress { get; set; }
    }

    /// <summary>
    /// Every line-item field, including the price paid and tax year, is a string, and nothing here
    /// parses them.
    /// </summary>
    public class LineItem
    {
        public string itemType { get; set; }
        public string state { get; set; }
        public string orderID { get; set; }
        public string pricePaid { get; set; }
        public string productCode { get; set; }
        public string sourceCode { get; set; }
        public string targetSku { get; set; }
        public string platform { get; set; }
        public string taxYear { get; set; }
        public string entitlementSource { get; set; }
        public string orderNumber { get; set; }
        public string entitlementID { get; set; }
    }
}
