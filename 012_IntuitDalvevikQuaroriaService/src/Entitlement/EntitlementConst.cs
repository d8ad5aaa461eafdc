/*
 * Collects string constants used as lookup keys. They cover interface-style names for service
 * instances, dotted reference-string keys for payment phone numbers, an uninstall folder key, and
 * a path and value name for a priority code.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
	public class EntitlementConst
	{
		public const string GeneratedGuid = "Intuit.Dalvevik.Quaroria.Service.Entitlement.GeneratedGuid";

        public const string PriceUpdated = "Intuit.Dalvevik.Quaroria.Service.Entitlement.PriceUpdated";

        /// <summary>
        /// A dotted key in the same form as the reference-string keys below, but under a different
        /// prefix.
        /// </summary>
        public const string RegFolderKey = "UninstallInfo.RegFolder";

        /// <summary>
        /// Each PayPhone constant selects a reference string by key. The constant holds only the
        /// key text, not the phone number it looks up.
        /// </summary>
        public const string PayPhoneDefault = "ReferenceStrings.PayPhoneDefault";
		public const string PayPhoneAuditDefense = "ReferenceStrings.PayPhoneAuditDefense";
		public const string PayPhoneProductUpgrade = "ReferenceStrings.PayPhoneProductUpgrade";
        public const string PayPhoneTrialVersion = "ReferenceStrings.PayPhoneTrialVersion";
        public const string PayPhoneTrialVersionDiscount = "ReferenceStrings.PayPhoneTrialVersionDiscount";
        public const string PayPhoneTrialVersionHBandBiz = "ReferenceStrings.PayPhoneTrialVersionHBandBiz";
        public const string PayPhonePrep = "ReferenceStrings.PayPhonePrep";
		public const string PayPhoneState = "ReferenceStrings.PayPhoneState";
		public const string PayPhoneStateEFile = "ReferenceStrings.PayPhoneStateEFile";
		public const string PayPhoneStateEFileAndAuditDefense = "ReferenceStrings.PayPhoneStateEFileAndAuditDefense";


		/// <summary>
		/// Verbatim literal, so the backslashes are literal characters. The trailing separator lets
		/// a following name be appended directly.
		/// </summary>
		public const string PriorityCodePath = @"Software\Intuit\";

		/// <summary>
		/// Paired with PriorityCodePath as the value name under that path.
		/// </summary>
		public const string PriorityCodeKey = "PriorityCode";

		/// <summary>
		/// Each value is a fully qualified interface-style name. Editing the text changes only the
		/// key string, not any type.
		/// </summary>
		public const string EntitlementServiceEntitledStates="Intuit.Dalvevik.Quaroria.Service.Entitlement.IEntitlementServiceEntitledStates";
		public const string EntitlementServiceUpgradeNotification="Intuit.Dalvevik.Quaroria.Service.Entitlement.IEntitlementServiceUpgradeNotification";
		public const string EntitlementService="Intuit.Dalvevik.Quaroria.Service.Entitlement.IEntitlementService";
		public const string EntitlementServicePurchaseItems = "Intuit.Dalvevik.Quaroria.Service.Entitlement.IEntitlementServicePurchaseItems";
	}
}
