/*
 * Commerce item for the RT variant of federal preparation. It seeds name and prep_type entries in
 * that order but keeps no separate prep-type field.
 */
using System.Collections;
using System.Collections.Specialized;


namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
	public class FedRTPrepItem : ICommerceItem
	{
		public FedRTPrepItem()
		{
			myOrderedDictionary.Add("name", myProductType.ToString());
			myOrderedDictionary.Add("prep_type", PrepType.unkown.ToString());
		}

		public ProductType GetProductType
		{
			get { return myProductType; }
		}

		public string Description
		{
			get { return "TurboTax Return Preparation"; }
		}

		public string ShortDescription 
		{
			get { return "Return Preparation"; }
		}
		/// <summary>
		/// Write-only. The value lives only in the dictionary, so it can be read back only by
		/// enumerating.
		/// </summary>
		public PrepType PrepType
		{
			set { myOrderedDictionary["prep_type"] = value.ToString(); }
		}

		/// <summary>
		/// Appended on the first assignment and replaced in place afterwards.
		/// </summary>
		public string TaxReturnId
		{
			set { myOrderedDictionary["tax_return_id"] = value; }
		}

		public IDictionaryEnumerator GetDictionaryEnumerator
		{
			get { return myOrderedDictionary.GetEnumerator(); }
		}

		OrderedDictionary myOrderedDictionary = new OrderedDictionary();

		ProductType myProductType = ProductType.tt_fed_rt_prep;
	}
}
