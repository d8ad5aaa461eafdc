/*
 * Dictionary keys and enums that describe the product variant. Keys prefixed with Attributes. name
 * attribute entries. The last three constants are named as environment-variable keys.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
    /// <summary>
    /// Keys and values describing the product variant.
    /// </summary>
    public static class VariantConst
    {
        public const string Product = "Product";
        public const string OriginalEdition = "OriginalEdition";
        public const string Edition = "Edition";
        public const string FreePrep = "FreePrep";
        public const string EngineId = "EngineId";
        public const string Channel = "Channel";
        public const string Walmart = "Attributes.Walmart";
        public const string UseModel = "UseModel";
        public const string FreeState = "Attributes.FreeState";
        public const string OnlineRegistration = "Attributes.OnlineRegistration";
        public const string AutoRenewal = "Attributes.AutomaticRenewal";
        public const string ProductUpgrades = "Attributes.ProductUpgrade";
        public const string UseFirst = "Attributes.UseFirst";
        public const string ReportFreePrintPreps = "Attributes.ReportFreePrintPreps";
        public const string AmendSKU = "Attributes.Amend";
        public const string Partner = "Attributes.Partner";
        public const string AmazonQuickenOfferEnabled = "Attributes.AmazonQuickenOfferEnabled";
        public const string TurboTaxAdvantageEnabled = "Attributes.TurboTaxAdvantageEnabled";
        public const string EntitledEditionCodeConfigEnvVar = "EditionCode";
        public const string EntitledEditionNameConfigEnvVar = "EditionName";
        public const string EntitledEditionFreeEnvVar = "EditionIsFree";

        /// <summary>
        /// Unknown comes first, so it is the zero and default value.
        /// </summary>
        public enum ChannelNames
        {
            Unknown,
            Retail,
            Direct,
            Download
        }

        /// <summary>
        /// Values are explicit: Undefined is zero and the others are distinct powers of two, each
        /// with one bit set, so inserting a member leaves the existing values unchanged.
        /// </summary>
        public enum EditionNames
        {
            Undefined = 0,
            Basic = 2,
            Premier = 8,
            Deluxe = 16,
            HomeAndBusiness = 32,
            SmallBusiness = 64
        }

        public enum ProductNames
        {
            Individual,
            Business
        }

        /// <summary>
        /// Activate is zero, so it is the default for an unset field.
        /// </summary>
        public enum UseModelNames
        {
            Activate,
            UseFirst,
            PayFirst
        }
    }
}
