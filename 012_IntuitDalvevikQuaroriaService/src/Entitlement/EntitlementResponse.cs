/*
 * Accumulates a parsed entitlement response: an entitled flag, a response type, three name and
 * value maps filled through the Add methods, and a list of entitlement items. Read-only getters
 * pull fixed prefixed keys from those maps and give an empty string when a key is absent.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
	public class EntitlementResponse
	{
		public bool Entitled
		{
			get { return myEntitled; }
			set { myEntitled = value; }
		}

		public string ResponseType
		{
			get { return myResponseType; }
			set { myResponseType = value; }
		}

		/// <summary>
		/// Each response-kind check compares ResponseType exactly with a TransactionType member
		/// name. ResponseType starts empty, so all three checks are false until it is set. A
		/// "history" response counts as a reentitlement.
		/// </summary>
		public bool PriceResponse
		{
			get { return ResponseType == TransactionType.price.ToString(); }
		}

		public bool PurchaseResponse
		{
			get { return ResponseType == TransactionType.purchase.ToString(); }
		}

		public bool ReentitlementResponse
		{
			get { return ResponseType == TransactionType.history.ToString(); }
		}

		/// <summary>
		/// Read from the header data under ttin:FedFormsetId, not from the address map. It is empty
		/// if no header with that key was added.
		/// </summary>
		public string FormsetId
		{
			get
			{
				string formsetId = string.Empty;
				if (myHeaderData.ContainsKey(kFedFormsetIdElement))
					formsetId = myHeaderData[kFedFormsetIdElement];
				return formsetId;
			}
		}

		/// <summary>
		/// All three Add methods overwrite an existing key instead of keeping duplicates.
		/// </summary>
		public void AddHeaderData(string name, string value)
		{
			myHeaderData[name] = value;
		}

		public void AddControlAreaData(string name, string value)
		{
			myControlAreaData[name] = value;
		}

		public void AddAddressData(string name, string value)
		{
			myBillingAddressData[name] = value;
		}

		/// <summary>
		/// These keys include the ttin: prefix, so address data must be added under these exact
		/// prefixed names for the getters below to find it.
		/// </summary>
		readonly string kFirstNameElement = "ttin:FirstName";
		readonly string kLastNameElement = "ttin:LastName";
		readonly string kAddressLine1Element = "ttin:AddressLine1";
		readonly string kAddressLine2Element = "ttin:AddressLine2";
		readonly string kAddressLine3Element = "ttin:AddressLine3";
		readonly string kCityElement = "ttin:City";
		readonly string kStateOrProvinceElement = "ttin:StateOrProvince";
		readonly string kCountryElement = "ttin:Country";
		readonly string kPostalCodeElement = "ttin:PostalCode";
		readonly string kTelephoneElement = "ttin:Telephone";
		readonly string kExtensionElement = "ttin:Extension";
		readonly string kEMailAddressElement = "ttin:EMailAddress";
		readonly string kFedFormsetIdElement = "ttin:FedFormsetId";
		public string FirstName
		{
			get { return GetAddressElement(kFirstNameElement); }
		}

		public string LastName
		{
			get { return GetAddressElement(kLastNameElement); }
		}

		public string AddressLine1
		{
			get { return GetAddressElement(kAddressLine1Element); }
		}

		public string AddressLine2
		{
			get { return GetAddressElement(kAddressLine2Element); }
		}

		public string AddressLine3
		{
			get { return GetAddressElement(kAddressLine3Element); }
		}

		public string StateOrProvince
		{
			get { return GetAddressElement(kStateOrProvinceElement); }
		}

		public string City
		{
			get { return GetAddressElement(kCityElement); }
		}

		public string Country
		{
			get { return GetAddressElement(kCountryElement); }
		}

		public string PostalCode
		{
			get { return GetAddressElement(kPostalCodeElement); }
		}

		public string Telephone
		{
			get { return GetAddressElement(kTelephoneElement); }
		}

		public string Extension
		{
			get { return GetAddressElement(kExtensionElement); }
		}

		public string EMail
		{
			get { return GetAddressElement(kEMailAddressElement); }
		}

		/// <summary>
		/// Shared lookup for the address getters. A missing key gives string.Empty.
		/// </summary>
		string GetAddressElement(string key)
		{
			string element = string.Empty;
			if (myBillingAddressData.ContainsKey(key))
				element = myBillingAddressData[key];
			return element;
		}

		public void AddResponseItem(EntitlementItem item)
		{
			myItems.Add(item);
		}

		/// <summary>
		/// Returns the internal list itself, so changes made through it alter this response's
		/// items.
		/// </summary>
		public IList<EntitlementItem> ResponseItems
		{
			get { return myItems;}
		}

		string myResponseType = string.Empty;
		bool myEntitled;
		Dictionary<string, string> myControlAreaData = new Dictionary<string, string>();
		Dictionary<string, string> myHeaderData = new Dictionary<string, string>();
		Dictionary<string, string> myBillingAddressData = new Dictionary<string, string>();
		List<EntitlementItem> myItems = new List<EntitlementItem>();
	}
}
