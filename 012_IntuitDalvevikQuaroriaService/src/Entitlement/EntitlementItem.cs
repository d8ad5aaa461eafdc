/*
 * Represents one entitlement as a dictionary of named string attributes. Typed properties read and
 * write fixed keys in that dictionary and return an empty string for a missing key. The boolean
 * product checks compare Name against ProductType member names. ToString serializes every
 * attribute as a child element of an Item XML fragment.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
	public class EntitlementItem
	{

		/// <summary>
		/// Adds or overwrites, so a repeated name replaces the earlier value. ToString later uses
		/// the name as an XML element name, so it must be a valid XML name.
		/// </summary>
		public void AddAttribute(string name, string value)
		{
			myItemAttributes[name] = value;
		}

		/// <summary>
		/// A missing key gives string.Empty, so every getter built on this returns empty instead of
		/// throwing for an unset attribute.
		/// </summary>
		string GetAttribute(string name)
		{
			string val = string.Empty;
			if (myItemAttributes.ContainsKey(name))
				val = myItemAttributes[name];
			return val;
		}

		/// <summary>
		/// Writes Item with one child element per attribute, named by its key and holding its
		/// value, in the dictionary's enumeration order. OmitXmlDeclaration keeps the output a bare
		/// fragment. Flush and Close must run before the builder is read, so that all output
		/// reaches it.
		/// </summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.OmitXmlDeclaration = true;
			XmlWriter xmlWriter = XmlWriter.Create(builder, settings);
			xmlWriter.WriteStartElement("Item");
			foreach (KeyValuePair<string, string> pairs in myItemAttributes)
			{
				xmlWriter.WriteStartElement(pairs.Key);
				xmlWriter.WriteValue(pairs.Value);
				xmlWriter.WriteEndElement();
			}
			xmlWriter.WriteEndElement();
			xmlWriter.Flush();
			xmlWriter.Close();
			return builder.ToString();
		}

		/// <summary>
		/// Each product check is an exact, case-sensitive comparison of Name with a ProductType
		/// member name. For example, State is true only when Name is exactly "tt_state".
		/// </summary>
		public bool AuditDefense
		{
			get { return Name == ProductType.tt_audit_defense.ToString(); }
		}

		public bool AuditDefenseRT
		{
			get { return Name == ProductType.tt_audit_defense_rt.ToString(); }
		}

        public bool AuditDefenseLBRT
        {
            get { return Name == ProductType.tt_audit_defense_bundle_lifetime.ToString(); }
        }

        public bool AuditDefense1BRT
        {
            get { return Name == ProductType.tt_audit_defense_bundle_oneyear.ToString(); }
        }

        public bool Trial
        {
           get { return Name == ProductType.tt_trial.ToString(); }
        }

		public bool State
		{
			get { return Name == ProductType.tt_state.ToString(); }
		}

		public bool StateEFile
		{
			get { return Name == ProductType.tt_state_efile.ToString(); }
		}

		public bool StateRTEFile
		{
			get { return Name == ProductType.tt_state_rt_efile.ToString(); }
		}

		public bool StateEFileExt
		{
			get { return Name == ProductType.tt_state_efile_ext.ToString(); }
		}

		public bool StateRTEFileExt
		{
			get { return Name == ProductType.tt_state_rt_efile_ext.ToString(); }
		}

		public bool FedEFile
		{
			get { return Name == ProductType.tt_fed_efile.ToString(); }
		}

		public bool FedPrep
		{
			get { return Name == ProductType.tt_fed_prep.ToString(); }
		}

		public bool FedRTPrep
		{
			get { return Name == ProductType.tt_fed_rt_prep.ToString(); }
		}

		public bool FreePrep
		{
			get { return Name == ProductType.tt_free_prep.ToString(); }
		}

		public bool Upgrade
		{
			get { return Name == ProductType.tt_upgrade.ToString(); }
		}

		public bool RefundTransfer
		{
			get { return Name == ProductType.tt_refund_transfer.ToString(); }
		}

        public bool Registration
        {
            get { return Name == ProductType.tt_registration.ToString(); }
        }

		public string Name
		{
			get { return GetAttribute(kName); }
			set { myItemAttributes[kName] = value; }
		}

		public string StateId
		{
			get { return GetAttribute(kState); }
			set { myItemAttributes[kState] = value; }
		}


		public string Price
		{
			get { return GetAttribute(kPrice); }
			set { myItemAttributes[kPrice] = value; }
		}

        public string PricePaid
        {
            get { return GetAttribute(kPricePaid); }
            set { myItemAttributes[kPricePaid] = value; }
        }
		public string OrderId
		{
			get { return GetAttribute(kOrderId);}
			set { myItemAttributes[kOrderId] = value; }
		}

        public string SourceCode
        {
            get { return GetAttribute(kSourceCode); }
            set { myItemAttributes[kSourceCode] = value; }
        }

        public string ProductCode
        {
            get { return GetAttribute(kProductCode); }
            set { myItemAttributes[kProductCode] = value; }
        }

        public string EntitlementSource
        {
            get { return GetAttribute(kEntitlementSource); }
            set { myItemAttributes[kEntitlementSource] = value; }
        }

        public string OrderNumber
        {
            get { return GetAttribute(kOrderNumber); }
            set { myItemAttributes[kOrderNumber] = value; }
        }
        public string EntitlementID
        {
            get { return GetAttribute(kEntitlementID); }
            set { myItemAttributes[kEntitlementID] = value; }
        }
		public string TaxReturnId
		{
			get { return GetAttribute(kTaxReturnId); }
			set { myItemAttributes[kTaxReturnId] = value; }
		}

		/// <summary>
		/// Read-only here, so the value comes from a complexity attribute added through
		/// AddAttribute. Missing or non-integer text gives -1: "" or "high" give -1, while "3"
		/// gives 3.
		/// </summary>
		public int Complexity
		{
			get 
			{ 
				string val = GetAttribute(kComplexity);
				int complexity;
				if (!int.TryParse(val, out complexity))
					complexity = -1; //unset or bad
				return complexity;
			}
		}

		public string QuantityRemaining
		{
			get { return GetAttribute(kQuantityRemaining); }
			set { myItemAttributes[kQuantityRemaining] = value; }
		}

		/// <summary>
		/// Parses the attribute as a PaymentMethod member name, case-sensitively. An unset
		/// attribute is an empty string, which throws ArgumentException and yields Unpaid, as does
		/// an unknown name. The setter stores the member name, so a round trip returns the same
		/// value.
		/// </summary>
		public PaymentMethod PaymentMethod
		{
			get
			{
				try
				{
					return (PaymentMethod)Enum.Parse(typeof(PaymentMethod),GetAttribute(kPaymentMethod));
				}
				catch(ArgumentNullException)
				{
					return PaymentMethod.Unpaid;
				}
				catch(ArgumentException)
				{
					return PaymentMethod.Unpaid;
				}
			}
			set { myItemAttributes[kPaymentMethod] = value.ToString(); }
		}

		/// <summary>
		/// Free prep, upgrade, trial and plain state items are per install. Every other name is per
		/// return, including state e-file names and an unset Name.
		/// </summary>
		public EntitlementScope Scope
		{
			get 
			{
				if (FreePrep || Upgrade || Trial || State)
					return EntitlementScope.Install;
				else
					return EntitlementScope.Per_return;
			}
		}
		/// <summary>
		/// Write-only. The stored target_sku text is read back through UpgradeIdAsNumeric.
		/// </summary>
		public string UpgradeId
		{
			set { myItemAttributes[kUpgradeSku] = value; }
		}

		/// <summary>
		/// Lowercases both the target_sku text and each EditionNames member name, then returns the
		/// first match. For example, "ABC" matches a member named Abc. Unset or unmatched text
		/// falls back to Basic.
		/// </summary>
		public VariantConst.EditionNames UpgradeIdAsNumeric
		{
			get
			{
				string editionName = GetAttribute(kUpgradeSku).ToLower();
				foreach (VariantConst.EditionNames name in Enum.GetValues(typeof(VariantConst.EditionNames)))
				{
					string currvalue = name.ToString().ToLower();
					if (editionName == currvalue)
					{
						return name;
					}
				}
				return VariantConst.EditionNames.Basic;
			}
		}

		public string RegistrationData
		{
			get { return GetAttribute(kRegistrationData); }
			set { myItemAttributes[kRegistrationData] = value; }
		}
		/// <summary>
		/// Attribute keys. They also become element names in ToString, so renaming one changes both
		/// the lookups and the serialized output.
		/// </summary>
		readonly string kName = "name";
		readonly string kState = "state";
		readonly string kOrderId = "orderid";
        readonly string kPricePaid = "price_paid";
		readonly string kPrice = "price";
		readonly string kUpgradeSku = "target_sku";
        readonly string kSourceCode = "source_code";
        readonly string kProductCode = "product_code";
		readonly string kComplexity = "complexity";
		readonly string kQuantityRemaining = "quantity_remaining";
		readonly string kPaymentMethod = "payment_method";
		readonly string kTaxReturnId = "tax_return_id";
		readonly string kRegistrationData = "registration_data";
        readonly string kEntitlementSource = "entitlement_source";
        readonly string kOrderNumber = "orderNumber";
        readonly string kEntitlementID = "entitlementID";

		/// <summary>
		/// The single store behind every attribute property. String keys are compared
		/// case-sensitively.
		/// </summary>
		Dictionary<string, string> myItemAttributes = new Dictionary<string, string>();
	}
}
