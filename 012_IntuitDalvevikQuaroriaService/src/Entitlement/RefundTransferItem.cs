/*
 * Commerce item for the refund transfer fee. The constructor seeds its ordered dictionary with a
 * single name entry, and the enumerator yields it in insertion order.
 */
using System.Collections;
using System.Collections.Specialized;


namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
	public class RefundTransferItem : ICommerceItem
	{
		public RefundTransferItem()
			{
			myOrderedDictionary.Add("name", myProductType.ToString());
			}

		public ProductType GetProductType
		{
			get { return myProductType; }
		}

		public string Description
		{
			get { return "TurboTax Refund Transfer Fee"; }
		}

		public string ShortDescription 
		{
			get { return "Refund Transfer Fee"; }
		}

		public IDictionaryEnumerator GetDictionaryEnumerator
		{
			get { return myOrderedDictionary.GetEnumerator(); }
		}

		OrderedDictionary myOrderedDictionary = new OrderedDictionary();

		ProductType myProductType = ProductType.tt_refund_transfer;
	}
}
