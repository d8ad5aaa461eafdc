/*
 * Commerce item for federal return preparation. Its ordered dictionary starts with name and then
 * prep_type entries, and the setters either update entries in place or append new ones.
 */
using System.Collections;
using System.Collections.Specialized;


namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
	public class FedPrepItem : ICommerceItem
	{
		public FedPrepItem()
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
		public PrepType PrepType
		{
			get
			{
				return myPrepType;
			}
			// Writes the dictionary entry and the field together, so the getter and the enumerated
			// prep_type value stay the same.
			set
			{
				myOrderedDictionary["prep_type"] = value.ToString();
				myPrepType = value;
			}
		}

		public string TaxReturnId
		{
			// The first assignment appends tax_return_id after prep_type. Later assignments
			// replace the value in its existing position.
			set { myOrderedDictionary["tax_return_id"] = value; }
		}

		public IDictionaryEnumerator GetDictionaryEnumerator
		{
			get { return myOrderedDictionary.GetEnumerator(); }
		}

		OrderedDictionary myOrderedDictionary = new OrderedDictionary();

		ProductType myProductType = ProductType.tt_fed_prep;

		PrepType myPrepType = PrepType.unkown;

	}
}
