/*
 * Commerce item for federal electronic filing. The constructor puts a single name entry into its
 * ordered dictionary, and the enumerator yields it in insertion order.
 */
using System.Collections;
using System.Collections.Specialized;


namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
	public class FedEFileItem : ICommerceItem
	{
		public FedEFileItem()
		{
			myOrderedDictionary.Add("name", myProductType.ToString());
		}

		public ProductType GetProductType
		{
			get { return myProductType; }
		}

		public string Description
		{
			get { return "TurboTax Federal Electronic Filing"; }
		}

		public string ShortDescription 
		{
			get { return "Federal Electronic Filing"; }
		}

		public IDictionaryEnumerator GetDictionaryEnumerator
		{
			get { return myOrderedDictionary.GetEnumerator(); }
		}

		OrderedDictionary myOrderedDictionary = new OrderedDictionary();

		/// <summary>
		/// Used both by GetProductType and, as its member name, for the dictionary's name entry.
		/// </summary>
		ProductType myProductType = ProductType.tt_fed_efile;
	}
}
