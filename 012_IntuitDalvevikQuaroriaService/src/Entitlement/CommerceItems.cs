/*
 * Defines purchasable line items, one class per product kind, each built on an ordered key/value
 * dictionary that describes the item to whatever consumes ICommerceItem. The constructor seeds the
 * dictionary with a "name" entry holding the product type's enum name, and setters then add or
 * overwrite entries such as "tax_return_id", "target_sku" or "state". Consumers read an item
 * through GetDictionaryEnumerator, which yields entries in the order they were first added, so
 * "name" always comes first. Description and ShortDescription are fixed display strings, and
 * GetProductType reports which enum value the item stands for.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
    public class AuditDefenseItem : ICommerceItem
    {
        /// <summary>
        /// Field initializers run before this body, so myProductType already holds its value when
        /// the name entry is added; the entry is the enum member's name as text, here
        /// "tt_audit_defense".
        /// </summary>
        public AuditDefenseItem()
        {
            this.myOrderedDictionary.Add("name", myProductType.ToString());
        }

        /// <summary>
        /// Keeps insertion order; assigning through the indexer to a key that already exists
        /// replaces its value in place, so setting a property twice still leaves one entry in its
        /// original position.
        /// </summary>
        OrderedDictionary myOrderedDictionary = new OrderedDictionary();
        private ProductType myProductType = ProductType.tt_audit_defense;

        public ProductType GetProductType
        {
            get { return myProductType; }
        }

        public String Description
        {
            get { return "TurboTax Audit Defense"; }
        }

        public String ShortDescription
        {
            get { return "Audit Defense"; }
        }

        /// <summary>
        /// Write-only: the value can only be seen again by walking the dictionary enumerator, where
        /// it appears after "name".
        /// </summary>
        public String TaxReturnId
        {
            set { myOrderedDictionary["tax_return_id"] = value; }
        }

        /// <summary>
        /// Each read returns a new enumerator over the live dictionary, not a snapshot of it.
        /// </summary>
        public System.Collections.IDictionaryEnumerator GetDictionaryEnumerator
        {
            get
            {
                return myOrderedDictionary.GetEnumerator();
            }
        }
    }

    /// <summary>
    /// Same layout as AuditDefenseItem, differing only in the product type it reports.
    /// </summary>
    public class AuditDefenseRTItem : ICommerceItem
    {
        public AuditDefenseRTItem()
        {
            this.myOrderedDictionary.Add("name", myProductType.ToString());
        }

        OrderedDictionary myOrderedDictionary = new OrderedDictionary();
        private ProductType myProductType = ProductType.tt_audit_defense_rt; 

        public ProductType GetProductType
        {
            get { return myProductType; }
        }

        public String Description
        {
            get { return "TurboTax Audit Defense"; }
        }

        public String ShortDescription
        {
            get { return "Audit Defense"; }
        }

        public String TaxReturnId
        {
            set { myOrderedDictionary["tax_return_id"] = value; }
        }

        public System.Collections.IDictionaryEnumerator GetDictionaryEnumerator
        {
            get
            {
                return myOrderedDictionary.GetEnumerator();
            }
        }
    }

    /// <summary>
    /// Same layout again; only the product type and the two description strings differ.
    /// </summary>
    public class AuditDefenseRTLifeTimeBundleItem : ICommerceItem
    {
        public AuditDefenseRTLifeTimeBundleItem()
        {
            this.myOrderedDictionary.Add("name", myProductType.ToString());
        }

        OrderedDictionary myOrderedDictionary = new OrderedDictionary();
        private ProductType myProductType = ProductType.tt_audit_defense_bundle_lifetime;

        public ProductType GetProductType
        {
            get { return myProductType; }
        }

        public String Description
        {
            get { return "TurboTax Audit Defense Lifetime Bundle"; }
        }

        public String ShortDescription
        {
            get { return "Audit Defense Lifetime Bundle"; }
        }

        public String TaxReturnId
        {
            set { myOrderedDictionary["tax_return_id"] = value; }
        }

        public System.Collections.IDictionaryEnumerator GetDictionaryEnumerator
        {
            get
            {
                return myOrderedDictionary.GetEnumerator();
            }
        }
    }

    /// <summary>
    /// Same layout as the other audit defense items, with its own product type and description
    /// strings.
    /// </summary>
    public class AuditDefenseRTOneYearBundleItem : ICommerceItem
    {
        public AuditDefenseRTOneYearBundleItem()
        {
            this.myOrderedDictionary.Add("name", myProductType.ToString());
        }

        OrderedDictionary myOrderedDictionary = new OrderedDictionary();
        private ProductType myProductType = ProductType.tt_audit_defense_bundle_oneyear;

        public ProductType GetProductType
        {
            get { return myProductType; }
        }

        public String Description
        {
            get { return "TurboTax Audit Defense 1-Year Bundle"; }
        }

        public String ShortDescription
        {
            get { return "Audit Defense 1-Year Bundle"; }
        }

        public String TaxReturnId
        {
            set { myOrderedDictionary["tax_return_id"] = value; }
        }

        public System.Collections.IDictionaryEnumerator GetDictionaryEnumerator
        {
            get
            {
                return myOrderedDictionary.GetEnumerator();
            }
        }
    }

    public class UpgradeItem : ICommerceItem
    {
        /// <summary>
        /// Starts with only the name entry; "target_sku" appears once either TargetUpgrade or
        /// TargetUpgradeName is set.
        /// </summary>
        public UpgradeItem()
        {
            this.myOrderedDictionary.Add("name", myProductType.ToString());
        }

        /// <summary>
        /// Only the TargetUpgrade setter writes this field, so it keeps its default enum value
        /// until that setter runs.
        /// </summary>
        private VariantConst.EditionNames myUpgradeId;

        OrderedDictionary myOrderedDictionary = new OrderedDictionary();
        private ProductType myProductType = ProductType.tt_upgrade;

        public ProductType GetProductType
        {
            get { return myProductType; }
        }

        public String Description
        {
            get { return "TurboTax Product Upgrade"; }
        }

        public String ShortDescription
        {
            get { return "Product Upgrade"; }
        }

        /// <summary>
        /// Reads back whatever "target_sku" holds, or an empty string when neither upgrade setter
        /// has run.
        /// </summary>
        public String TargetUpgradeName
        {
            get
            {
                String retVal = String.Empty;

                if (myOrderedDictionary.Contains("target_sku"))
                {
                    retVal = myOrderedDictionary["target_sku"].ToString(); // download_name
                }
                return retVal;
            }
            // Lower-cases the text before storing it and does not touch myUpgradeId, so after this
            // setter TargetUpgrade can report a different edition than the stored key; a null
            // value throws because ToString is called on it.
            set { myOrderedDictionary["target_sku"] = value.ToString().ToLower(); }
        }
        /// <summary>
        /// Keeps the enum value and writes its lower-cased member name as "target_sku", overwriting
        /// anything set through TargetUpgradeName; a member named AbcDef would be stored as
        /// "abcdef".
        /// </summary>
        public VariantConst.EditionNames TargetUpgrade
        {
            get { return myUpgradeId; }
            set
            {
                this.myUpgradeId = value;
                myOrderedDictionary["target_sku"] = value.ToString().ToLower(); // download_name
            }
        }

        public System.Collections.IDictionaryEnumerator GetDictionaryEnumerator
        {
            get
            {
                return myOrderedDictionary.GetEnumerator();
            }
        }
    }

    public class TrialItem : ICommerceItem
    {
        public TrialItem()
        {
            this.myOrderedDictionary.Add("name", myProductType.ToString());
        }

        OrderedDictionary myOrderedDictionary = new OrderedDictionary();
        private ProductType myProductType = ProductType.tt_trial;

        public ProductType GetProductType
        {
            get { return myProductType; }
        }

        public String Description
        {
            get { return "Unlock TurboTax"; }
        }

        public String ShortDescription
        {
            get { return "Unlock TurboTax"; }
        }

        /// <summary>
        /// Write-only; the SKU is lower-cased before it is stored as "target_sku", and a null value
        /// throws on ToLower.
        /// </summary>
        public String TargetSku
        {
            set { myOrderedDictionary["target_sku"] = value.ToLower(); }
        }

        public System.Collections.IDictionaryEnumerator GetDictionaryEnumerator
        {
            get
            {
                return myOrderedDictionary.GetEnumerator();
            }
        }
    }

    public class StateEFileItem : ICommerceItem
    {
        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="extension">Is it an Extension</param>
        public StateEFileItem(bool extension)
        {
            // The flag picks the product type before the name entry is written, overriding the
            // field initializer; StateEFileItem(true) gets the name "tt_state_efile_ext" and
            // StateEFileItem(false) gets "tt_state_efile".
            myProductType = extension ? ProductType.tt_state_efile_ext : ProductType.tt_state_efile;
            this.myOrderedDictionary.Add("name", myProductType.ToString());
        }

        private OrderedDictionary myOrderedDictionary = new OrderedDictionary();
        private ProductType myProductType = ProductType.tt_state_efile;

        public ProductType GetProductType
        {
            get { return myProductType; }
        }

        public String Description
        {
            get { return "TurboTax State Electronic Filing"; }
        }

        public String ShortDescription
        {
            get { return "State eFile"; }
        }

        /// <summary>
        /// Returns an empty string only when no state was ever set; a null that was set is returned
        /// as null, because the key then exists.
        /// </summary>
        public String StateId
        {
            get
            {
                String retVal = String.Empty;

                if (myOrderedDictionary.Contains("state"))
                {
                    retVal = (String)myOrderedDictionary["state"];
                }

                return retVal;
            }

            set { myOrderedDictionary["state"] = value; }
        }

        public String TaxReturnId
        {
            set { myOrderedDictionary["tax_return_id"] = value; }
        }

        public System.Collections.IDictionaryEnumerator GetDictionaryEnumerator
        {
            get
            {
                return myOrderedDictionary.GetEnumerator();
            }
        }
    }

    /// <summary>
    /// Works like StateEFileItem, with the extension flag choosing between the two rt e-file
    /// product types and a different long description.
    /// </summary>
    public class StateRTEFileItem : ICommerceItem
    {
        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="extension">Is it an Extension</param>
        public StateRTEFileItem(bool extension)
        {
            myProductType = extension ? ProductType.tt_state_rt_efile_ext : ProductType.tt_state_rt_efile;
            this.myOrderedDictionary.Add("name", myProductType.ToString());
        }

        private OrderedDictionary myOrderedDictionary = new OrderedDictionary();
        private ProductType myProductType = ProductType.tt_state_rt_efile;

        public ProductType GetProductType
        {
            get { return myProductType; }
        }

        public String Description
        {
            get { return "State Electronic Filing"; }
        }

        public String ShortDescription
        {
            get { return "State eFile"; }
        }

        public String StateId
        {
            get
            {
                String retVal = String.Empty;

                if (myOrderedDictionary.Contains("state"))
                {
                    retVal = (String)myOrderedDictionary["state"];
                }

                return retVal;
            }

            set { myOrderedDictionary["state"] = value; }
        }

        public String TaxReturnId
        {
            set { myOrderedDictionary["tax_return_id"] = value; }
        }

        public System.Collections.IDictionaryEnumerator GetDictionaryEnumerator
        {
            get
            {
                return myOrderedDictionary.GetEnumerator();
            }
        }
    }
}
