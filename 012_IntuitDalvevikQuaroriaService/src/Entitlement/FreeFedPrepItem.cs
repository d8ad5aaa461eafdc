/*
 * Commerce item for free return preparation. Its constructor adds no dictionary entries, so the
 * enumerator yields nothing, and only the properties carry its product type and descriptions.
 */
using System.Collections;
using System.Collections.Specialized;


namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
	public class FreeFedPrepItem : ICommerceItem
	{
		public FreeFedPrepItem()
		{
		}
		public ProductType GetProductType
		{
			get { return myProductType; }
		}
		public string Description
		{
			get { return "Free TurboTax Return Preparation"; }
		}
		public string ShortDescription 
		{
			get { return "Free Return Preparation"; }
		}

		public IDictionaryEnumerator GetDictionaryEnumerator
		{
			get { return myOrderedDictionary.GetEnumerator(); }
		}

		OrderedDictionary myOrderedDictionary = new OrderedDictionary();

		ProductType myProductType = ProductType.tt_free_prep;
	}
}
