/*
 * Holds configuration key names shared by startup code: the install directory and
 * license-agreement keys, the tax-dev switches read by TaxDevTools, and the pending first-launch
 * actions.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.Startup
{
    public class StartupConst
    {
        public const string InstDirKey = "UninstallInfo.InstDir";
        public const string UserAcceptLicenseKey = "Intuit.Dalvevik.Quaroria.UseCase.Startup.LicenseAgreementResponse";
        public const string LicenseFlagKey = "ShowLicenseAgreement";

        public const string TaxDevEnabledKey = "Attributes.TaxDev";
        public const string TaxDevFormsetSelectionEnabled = "TurboTax.App.TaxDev.FormsetSelectionEnabled";

        /// <summary>
        /// The controller reads this key with a default of true, so a missing entry counts as a
        /// first launch.
        /// </summary>
        public const string PostFirstLaunchActionPending = "TurboTax.App.PostFirstLaunchActionPending";
        public const string IdentifyCustomerTypeActionPending = "TurboTax.App.IdentifyCustomerTypeActionPending";
    }
}
