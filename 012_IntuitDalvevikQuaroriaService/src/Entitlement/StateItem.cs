/*
 * Commerce item for a state product. Its ordered dictionary holds a name entry from the
 * constructor and gains a state entry once StateId is set.
 */
using System;
using System.Collections;
using System.Collections.Specialized;


namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
	public class StateItem : ICommerceItem
	{
		public StateItem()
		{
			if (myOrderedDictionary != null)
				myOrderedDictionary.Add("name", myProductType.ToString());
		}

		public ProductType GetProductType
		{	
			get { return myProductType; }
		}

		public string Description
		{
			get { return "State Product"; }
		}

		public string ShortDescription 
		{
			get { return "State Product"; }
		}

		/// <summary>
		/// Returns empty until StateId is assigned. The first assignment appends state after name,
		/// and later ones replace it in place.
		/// </summary>
		public string StateId
		{
			get 
			{
				string state = string.Empty;
				if(myOrderedDictionary.Contains("state"))
					state = (string)myOrderedDictionary["state"];
				return state;
			}
			set { myOrderedDictionary["state"] = value; }
		}

		public IDictionaryEnumerator GetDictionaryEnumerator
		{
			get { return myOrderedDictionary.GetEnumerator(); }
		}

		OrderedDictionary myOrderedDictionary = new OrderedDictionary();
		ProductType myProductType;
	}
}
