/*
 * Tests the installer metadata types. MsiPatchMetaInfo is built from a patch's applicability XML
 * and must find the patch code, the product code and the optional updated version, or reject bad
 * input. MsiInfo and MsiPatchMetaInfo each reduce a package's file list to the files of their
 * applicable entries, and MsiHelper and MsiInstallProvider are checked against a product that is
 * not installed.
 */
using System;
using System.Collections.Generic;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using Xunit;

namespace Intuit.Jalrato.Esd.Core.Tests
{
    public class MsiContentTests
    {
        /// <summary>
        /// The one product code that every product and patch in these tests targets.
        /// </summary>
        private const string Product = "{0F1E2D3C-4B5A-6978-8796-A5B4C3D2E1F0}";

        /// <summary>
        /// Builds patch applicability XML in the namespace the parser reads. A null updatedVersion
        /// leaves out the UpdatedVersion element, so the parsed value stays null.
        /// </summary>
        private static string PatchXml(string patchCode, string updatedVersion)
        {
            return "<MsiPatch xmlns=\"http://www.microsoft.com/msi/patch_applicability.xsd\" SchemaVersion=\"1.0.0.0\" PatchGUID=\"" + patchCode + "\">" +
                "<TargetProduct MinMsiVersion=\"300\"><TargetProductCode Validate=\"true\">" + Product + "</TargetProductCode>" +
                "<TargetVersion Validate=\"true\" ComparisonType=\"Equal\">1.0.0</TargetVersion>" +
                (updatedVersion == null ? "" : "<UpdatedVersion>" + updatedVersion + "</UpdatedVersion>") +
                "</TargetProduct><TargetProductCode>" + Product + "</TargetProductCode></MsiPatch>";
        }

        [Fact]
        public void PatchXmlNamesPatchProductAndUpdatedVersion()
        {
            // The arguments are the patch XML, the patch file name and its size in bytes.
            var patch = new MsiPatchMetaInfo(PatchXml("{11111111-2222-3333-4444-555555555555}", "1.0.1"), "a.msp", 10);
            Assert.Equal("{11111111-2222-3333-4444-555555555555}", patch.PatchCode);
            Assert.Equal(Product, patch.ProductCode);
            // The updated version text "1.0.1" is parsed into a Version with three parts.
            Assert.Equal(new Version(1, 0, 1), patch.UpdatedVersion);
            Assert.Null(new MsiPatchMetaInfo(PatchXml("{11111111-2222-3333-4444-555555555556}", null), "b.msp", 10).UpdatedVersion);

            // Unterminated XML and a document with the wrong root element both end in
            // InvalidMsiPatchXmlException, not in a general XML error.
            Assert.Throws<InvalidMsiPatchXmlException>(() => new MsiPatchMetaInfo("<MsiPatch", "c.msp", 10));
            Assert.Throws<InvalidMsiPatchXmlException>(() => new MsiPatchMetaInfo("<Other/>", "c.msp", 10));
        }

        [Fact]
        public void ApplicableContentKeepsOnlyTheFilesOfApplicableProductsAndPatches()
        {
            // Four files of equal size; each product and patch below claims one of them by its
            // local path.
            var content = new FileContentData
            {
                ContentNetworkBaseUri = "http://localhost/",
                FileReferences = Array.ConvertAll(new[] { "a.msi", "a.msp", "b.msi", "b.msp" }, f => new FileReferenceData { LocalPath = f, FileSize = 100 })
            };
            var patchA = new MsiPatchMetaInfo(PatchXml("{11111111-2222-3333-4444-555555555555}", "1.0.1"), "a.msp", 100);
            // Product a is applicable and owns patchA, so a.msp comes along with a.msi even though
            // patchA itself is not marked applicable.
            var a = new MsiInfo("a.msi", Product, "1.0.0", 500, null) { Patches = new List<MsiPatchMetaInfo> { patchA }, IsApplicable = true };
            // IsApplicable is not set for b, so neither b.msi nor b.msp belongs to the product
            // content.
            var b = new MsiInfo("b.msi", Product, "0.9.0", 400, null);

            var products = MsiInfo.GetApplicableContentData(new List<MsiInfo> { a, b }, content);
            // The base URI is copied unchanged into the reduced content.
            Assert.Equal("http://localhost/", products.ContentNetworkBaseUri);
            Assert.Equal(new[] { "a.msi", "a.msp" }, Array.ConvertAll(products.FileReferences, f => f.LocalPath));
            // The total size is the product's 500 bytes plus its one patch's 100 bytes: 600.
            Assert.Equal(600, a.TotalSize);

            var patchB = new MsiPatchMetaInfo(PatchXml("{11111111-2222-3333-4444-555555555556}", "1.0.2"), "b.msp", 100) { IsApplicable = true };
            // In the patch list only patchB is applicable, so only b.msp is kept.
            var patches = MsiPatchMetaInfo.GetApplicableContentData(new List<MsiPatchMetaInfo> { patchA, patchB }, content);
            Assert.Equal(new[] { "b.msp" }, Array.ConvertAll(patches.FileReferences, f => f.LocalPath));
        }

        [Fact]
        public void UnknownProductsAreNotInstalledAndFailedInstallsCarryTheInstallerError()
        {
            // Nothing installed this product, so the queries return "not installed", an empty
            // version and an empty patch state instead of throwing.
            Assert.False(MsiHelper.IsProductInstalled(Product));
            Assert.Equal("", MsiHelper.GetProductVersion(Product));
            string state;
            MsiHelper.GetPatchProperty(Product, "{11111111-2222-3333-4444-555555555555}", MsiHelper.InstallProperty.DisplayName, out state);
            Assert.Equal("", state);
            var patch = new MsiPatchMetaInfo(PatchXml("{11111111-2222-3333-4444-555555555555}", "1.0.1"), "a.msp", 100);
            // A patch for a product that is not installed yields an empty patch sequence.
            Assert.Empty(MsiHelper.DeterminePatchSequence(new List<MsiPatchMetaInfo> { patch }));

            // The installer file named here does not exist in the temp folder, so installing must
            // fail.
            var provider = new MsiInstallProvider(System.IO.Path.GetTempPath()) { Product = new MsiInfo("missing.msi", Product, "1.0.0", 1, null) };
            bool canceled;
            var error = Assert.Throws<MsiException>(() => provider.Install(IntPtr.Zero, out canceled));
            // The installer's numeric error code is carried on the exception unchanged.
            Assert.Equal(1619u, error.ErrorCode);
            provider.CancelAsync();
            // After CancelAsync, Install returns false and reports the cancellation instead of
            // failing on the missing file again.
            Assert.False(provider.Install(IntPtr.Zero, out canceled));
            Assert.True(canceled);
        }
    }
}
