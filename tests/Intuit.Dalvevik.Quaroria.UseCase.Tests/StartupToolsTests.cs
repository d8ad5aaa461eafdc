/*
 * Tests startup helpers that run against a temporary root. The form set scan is given folder trees
 * with a 1040.frm in each and must pick results by the entitled edition. The engine compatibility
 * string is derived from a registered delivery service's version. Menu clicks go out through the
 * shared event mediator. Container error codes map to legacy numbers or to null. Dispose removes
 * the root only if a test created it.
 */
using System;
using System.IO;
using System.Linq;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Quaroria.Persistence;
using Intuit.Dalvevik.Quaroria.Service.Delivery;
using Intuit.Dalvevik.Quaroria.Service.Entitlement;
using Intuit.Dalvevik.Quaroria.UseCase.Startup;
using Xunit;

namespace Intuit.Dalvevik.Quaroria.UseCase.Tests
{
    // Part 013's logic that runs without WPF: the tax developer's form set scan, the menu metrics
    // and the legacy error codes. (IdentifyCustomerType is not run: Mono's registry lowers the
    // case of key names, which the product keys' match does not ignore.)
    public class StartupToolsTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
        }

        private string Forms(string folder, string formsPath)
        {
            // The subdirectory path uses backslashes, so it is split and rejoined with the
            // platform separator to create real folders; the return value keeps formsPath as
            // given, which is the form the scan's results are compared with.
            string forms = Path.Combine(new[] { root, folder }.Concat(formsPath.Split('\\')).ToArray());
            Directory.CreateDirectory(forms);
            File.WriteAllText(Path.Combine(forms, "1040.frm"), "");
            return Path.Combine(root, folder, formsPath);
        }

        [Fact]
        public void FormSetsAreFoundForTheEditionMainFirst()
        {
            var entitlement = EntitlementService.Instance;
            Ioc.Register<IEntitlementService>(entitlement);
            // Under Deluxe only the ttx subpath counts, and the ttwin folder is skipped even
            // though it holds a form set.
            entitlement.EntitledEdition = VariantConst.EditionNames.Deluxe;
            string other = Forms("2017a", TaxDevTools.ttxFormSubdirectoryPath);
            string main = Forms("main", TaxDevTools.ttxFormSubdirectoryPath);
            Forms("ttwin", TaxDevTools.ttxFormSubdirectoryPath);
            Forms("2017b", TaxDevTools.bizFormSubdirectoryPath);
            // A folder tree with no .frm file is not reported.
            Directory.CreateDirectory(Path.Combine(root, "2017c", "forms", "win", "per", "ttx"));   // empty: not a form set

            // The main folder comes first, then the other match.
            Assert.Equal(new[] { main, other }, TaxDevTools.findFormsetsInDir(root));

            entitlement.EntitledEdition = VariantConst.EditionNames.SmallBusiness;
            // SmallBusiness switches to the biz subpath, so only 2017b is found.
            Assert.Equal(new[] { Path.Combine(root, "2017b", TaxDevTools.bizFormSubdirectoryPath) }, TaxDevTools.findFormsetsInDir(root));
            // A root that does not exist gives an empty result, not an exception.
            Assert.Empty(TaxDevTools.findFormsetsInDir(Path.Combine(root, "missing")));
        }

        [Fact]
        public void TheEngineCompatibilityIsTheFirstThreePartsOfItsVersion()
        {
            Ioc.Register<IDeliveryService>(new eDelivery { TpsVersionString = "2017.40.12.1081" });
            // Only the first three dot-separated parts are kept: 2017.40.12.1081 becomes
            // 2017.40.12.
            Assert.Equal("2017.40.12", TaxDevTools.GetEngineCompatibilityString());
        }

        [Fact]
        public void MenuClicksAreSentAsMetricsEvents()
        {
            Intuit.Dalvevik.Map.MetricsAggregatorEventArgs sent = null;
            EventHandler handler = (sender, e) => sent = (Intuit.Dalvevik.Map.MetricsAggregatorEventArgs)e;
            // Subscribed only around the call and removed in finally, because the mediator is
            // shared by every test.
            UseCaseMeditor.EventMediator.Subscribe(UseCaseEvents.MetricsEvent, handler);
            try
            {
                // The dictionary arrives as the metrics event's Properties, under the event name
                // MenuItemClicked.
                ApplicationUtils.SendMenuItemClickedMetrics(new System.Collections.Generic.Dictionary<string, string> { { "MenuName", "Password" } });
            }
            finally
            {
                UseCaseMeditor.EventMediator.Unsubscribe(UseCaseEvents.MetricsEvent, handler);
            }

            Assert.Equal("MenuItemClicked", sent.EventName);
            Assert.Equal("Password", sent.Properties["MenuName"]);
        }

        [Fact]
        public void ContainerErrorsMapToTheirLegacyCodes()
        {
            Assert.Equal(604, ApplicationUtils.GetLegacyErrorCodeForContainerError(ContainerErrorCodes.SaveToSECFileCorruptLegacyFormat));
            Assert.Equal(124, ApplicationUtils.GetLegacyErrorCodeForContainerError(ContainerErrorCodes.OPEN_ErrorOpeningFile_LOCK));
            // An error with no legacy code maps to null.
            Assert.Null(ApplicationUtils.GetLegacyErrorCodeForContainerError(ContainerErrorCodes.DecryptionError));
        }
    }
}
