/*
 * Supplies form set ids for a fixed set of form keys, each read from configuration on first use
 * and kept in its own static field. Each property passes its field by reference to GetTemplateId,
 * which fills the field only while it is still null.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase
{
    using Intuit.Dalvevik.Map;
    using Intuit.Dalvevik.Quaroria.Kernel.Config;

    public static class TemplateIdConfig
    {
        private const string FormsetIdEntryKey = "Intuit.Dalvevik.Quaroria.UseCase.HomeBase.FormsetIDEntry";

        private static string myTemplateId1040;
        private static string myTemplateId1065;
        private static string myTemplateId1120S;
        private static string myTemplateId1120;
        private static string myTemplateId1041;
        private static string myTemplateIdW21099;

        public static string TemplateId1040 {
            get {
                return GetTemplateId(ref myTemplateId1040, "1040");
            }
        }

        public static string TemplateId1065 {
            get {
                return GetTemplateId(ref myTemplateId1065, "1065");
            }
        }

        public static string TemplateId1120S {
            get {
                return GetTemplateId(ref myTemplateId1120S, "1120S");
            }
        }

        public static string TemplateId1120 {
            get {
                return GetTemplateId(ref myTemplateId1120, "1120");
            }
        }

        public static string TemplateId1041 {
            get {
                return GetTemplateId(ref myTemplateId1041, "1041");
            }
        }

        public static string TemplateIdW21099 {
            get {
                return GetTemplateId(ref myTemplateIdW21099, "W21099");
            }
        }

        // Reads the form set id for the given key once and keeps it for later calls.
        private static string GetTemplateId(ref string cachedId, string formKey) {
            // The XPath selects the FormSetID whose Key attribute equals formKey; for "1120S" it
            // is "/FormSetIDList/FormSetID[@Key='1120S']". A missing entry yields "", which is
            // non-null and so cached. With no locking, first calls on separate threads can each
            // query the configuration.
            if (cachedId == null) {
                cachedId = ConfigManager.GetStringUsingXPath(ConfigConst.WntaConfiguration, FormsetIdEntryKey,
                    "/FormSetIDList/FormSetID[@Key='" + formKey + "']", "");
            }
            return cachedId;
        }
    }
}
