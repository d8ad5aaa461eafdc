// Stand-ins for the online services that the return use cases ask (their servers can't be had):
// e-file status, registration, the sign-in experiments and the cloud store's field persistence.
namespace Intuit.Dalvevik.Quaroria.Service.EasyStep.ElectronicFiling
{
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

    public static class ElectronicFilingStatus
    {
        /// <summary>Last year's e-file status: unknown, as the e-file server can't be asked.</summary>
        public static string GetPYEFileStatus()
        {
            return ReturnInfo.StatusUnknown;
        }
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.Registration
{
    using Intuit.Dalvevik.Map;
    using Intuit.Dalvevik.Quaroria.Kernel.Config;

    public class RegistrationService
    {
        private static readonly RegistrationService instance = new RegistrationService();

        public static RegistrationService Instance
        {
            get { return instance; }
        }

        /// <summary>Whether the user must register before a return: as the configuration says.</summary>
        public bool RegistrationRequired
        {
            get { return ConfigManager.GetBoolean(ConfigConst.WntaConfiguration, "Intuit.Dalvevik.Quaroria.Service.Registration.Required", false); }
        }
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.OII
{
    using Intuit.Dalvevik.Map;
    using Intuit.Dalvevik.Quaroria.Kernel.Config;

    /// <summary>The sign-in experiment flags, kept in the preferences: no experiment is running.</summary>
    public static class OIIHandler
    {
        public static void SetLoginAndOIIExperimentFlag()
        {
            ConfigManager.SetBoolean(ConfigConst.WntaPreferences, "Intuit.Dalvevik.Quaroria.Service.OII.LoginExperiment", false);
        }

        public static void ResetFeedbackPreference()
        {
            ConfigManager.SetBoolean(ConfigConst.WntaPreferences, "Intuit.Dalvevik.Quaroria.Service.OII.FeedbackGiven", false);
        }
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.CloudStore
{
    using Intuit.Dalvevik.Map;

    /// <summary>The cloud store's copy of the return's fields: there is no cloud store to fill.</summary>
    public class TaxReturnDataStoreCFPFieldPersistenceService
    {
        private static readonly TaxReturnDataStoreCFPFieldPersistenceService instance = new TaxReturnDataStoreCFPFieldPersistenceService();

        public static TaxReturnDataStoreCFPFieldPersistenceService Instance
        {
            get { return instance; }
        }

        public void Initialize()
        {
            Logger.Instance().Trace("Cloud store fields: no cloud store");
        }
    }
}
