/*
 * Checks that a fully populated patch-set delivery package survives serialization to XML and back.
 * Serializing the deserialized copy must give exactly the same XML, which means no field is lost
 * or changed. Spot checks then cover the unique id, the enum type, arrays, nested file signatures,
 * the embedded patch XML and the fallback installer, and show that an unset notification stays
 * null.
 */
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Core.Portable.Xml;
using Xunit;

namespace Intuit.Jalrato.Esd.Core.Tests
{
    public class DeliveryPackageDataXmlTests
    {
        [Fact]
        public void APatchSetPackageSurvivesTheXmlRoundTrip()
        {
            // Every nested part is filled in so the round trip exercises arrays, enums, nested
            // objects and a string that itself holds XML.
            var data = new DeliveryPackageData
            {
                DeliveryPackageType = DeliveryPackageType.MicrosoftPatchSetUpdatePackage,
                DeliveryTarget = new DeliveryTargetData { Domain = "DALVEVIK", ParentName = "Tax", Name = "Federal", Version = "2019", Platform = "Windows" },
                InternalName = "FedPatch",
                MajorVersion = 3,
                MinorVersion = 1,
                PublishingPhase = "Live",
                SupportedLocales = new[] { "en-US", "es-US" },
                DisplayTitle = new[] { new LocalizedText { Locale = "en-US", Text = "Federal update" } },
                FileContent = new FileContentData
                {
                    ContentNetworkBaseUri = "http://localhost/content/",
                    FileReferences = new[] { new FileReferenceData { LocalPath = "fed.msp", FileSize = 1024, Signature = new SignatureData { Algorithm = "SHA256", KeyId = 7, Hash = "aGFzaA==" } } }
                },
                MicrosoftPatchSet = new MicrosoftPatchSetData
                {
                    CommandLineArgs = "REINSTALLMODE=omus",
                    MicrosoftPatches = new[] { new MicrosoftPatchData { PatchFileName = "fed.msp", PatchXml = "<MsiPatch/>" } },
                    FallbackPatch = new FallbackPatchData { MicrosoftInstallerData = new MicrosoftInstallerData { InstallerFileName = "fed.msi", ProductCode = "{0F1E2D3C-4B5A-6978-8796-A5B4C3D2E1F0}" } }
                }
            };

            string xml = XmlSerializer.ToXml(data);
            // FromXml fills the given new instance from the text and returns it as object, hence
            // the cast.
            var back = (DeliveryPackageData) XmlSerializer.FromXml(new DeliveryPackageData(), xml);

            // Equal XML from the copy shows that serializing and deserializing lose nothing.
            Assert.Equal(xml, XmlSerializer.ToXml(back));
            // The unique id joins Domain, ParentName, Name, Version and Platform of the target
            // with InternalName, MajorVersion and MinorVersion, separated by "~":
            // "DALVEVIK~Tax~Federal~2019~Windows~FedPatch~3~1".
            Assert.Equal("DALVEVIK~Tax~Federal~2019~Windows~FedPatch~3~1", back.GetUniqueId());
            Assert.Equal(DeliveryPackageType.MicrosoftPatchSetUpdatePackage, back.DeliveryPackageType);
            Assert.Equal(new[] { "en-US", "es-US" }, back.SupportedLocales);
            Assert.Equal(7, back.FileContent.FileReferences[0].Signature.KeyId);
            // The embedded patch XML comes back as the same string, not as parsed elements.
            Assert.Equal("<MsiPatch/>", back.MicrosoftPatchSet.MicrosoftPatches[0].PatchXml);
            Assert.Equal("fed.msi", back.MicrosoftPatchSet.FallbackPatch.MicrosoftInstallerData.InstallerFileName);
            // Notification was never set, and deserializing does not create an empty one.
            Assert.Null(back.Notification);
        }
    }
}
