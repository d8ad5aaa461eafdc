/*
 * Metric event names, each with the LBQ. prefix. Because they are const, their values are copied
 * into referencing assemblies at build time, so changing one means rebuilding those callers.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Import
{
    public static class LeadByQBMetricEvents
    {
        public const string QBInstalled = "LBQ.QBInstalled";
        public const string CouldNotConnectToQB = "LBQ.CouldNotConnectToQB";
        public const string ImportBizInfo = "LBQ.ImportBizInfo";
        public const string DoNotImportBizInfo = "LBQ.DoNotImportBizInfo";
        public const string SkipTransfer = "LBQ.SkipTransfer";
        public const string SkipImport = "LBQ.SkipImport";
        public const string EntityOverride = "LBQ.EntityOverride";
        public const string ImportSuccess = "LBQ.ImportSuccess";
    }
}
