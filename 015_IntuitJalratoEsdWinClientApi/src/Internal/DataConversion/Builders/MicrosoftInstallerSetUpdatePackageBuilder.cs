using System.Collections.Generic;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Content;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.DataConversion.Builders
{
    /// <summary>
    /// Builds a package of MSI installers, each with the patches that target its product code.
    /// </summary>
    class MicrosoftInstallerSetUpdatePackageBuilder : DeliveryPackageBuilder<MicrosoftInstallerSetUpdatePackage>
    {
        #region Construction

        internal MicrosoftInstallerSetUpdatePackageBuilder()
        {
        }

        #endregion ////////////////////////////////////////////////////////////////////////////////////////////////////

        #region Implementation

        protected override void BuildDerivedPackageFromData(MicrosoftInstallerSetUpdatePackage package, DeliveryPackageData data)
        {
            package.UpdateInfo = data.UpdateInfo;
            package.InstallerInfo = data.InstallerInfo;

            // Collect the file names and signatures of patch files in this package, which we will use below.
            Dictionary<string, FileReferenceData> patchFileInfo = CollectFileReferenceData(data);

            // Go through the MSP patch files in this package and create those for this product.
            List<MsiPatchMetaInfo> patchMetaInfoList = new List<MsiPatchMetaInfo>();

            // Every patch file name must appear in the package's file references, or the
            // dictionary lookup throws KeyNotFoundException.
            foreach(MicrosoftPatchData patch in data.MicrosoftInstallerSet.MicrosoftPatches)
            {
                // Size and signature come from the file reference, not from the patch data itself.
                MsiPatchMetaInfo currPatch = new MsiPatchMetaInfo(patch.PatchXml, patch.PatchFileName,
                                                    patchFileInfo[patch.PatchFileName].FileSize, patchFileInfo[patch.PatchFileName].Signature);

                patchMetaInfoList.Add(currPatch);
            }

            // Create MSI packages for each MSI file referenced by this package and add patches referenced by each MSI.
            foreach(MicrosoftInstallerData msi in data.MicrosoftInstallerSet.MicrosoftInstallers)
            {
                // Installer file names must also be listed among the file references; the lookup
                // is by local path.
                MsiInfo newProduct = new MsiInfo(msi.InstallerFileName, msi.ProductCode, msi.ProductVersion,
                                                    patchFileInfo[msi.InstallerFileName].FileSize, patchFileInfo[msi.InstallerFileName].Signature);

                newProduct.InstallCommandLineArgs = msi.InstallCommandLineArgs;
                newProduct.ReinstallCommandLineArgs = msi.ReinstallCommandLineArgs;

                // Add the patch meta info to the list of patches for this MSI, based on product code.
                List<MsiPatchMetaInfo> patchesToUse = new List<MsiPatchMetaInfo>();

                foreach(MsiPatchMetaInfo patch in patchMetaInfoList)
                {
                    // A patch is shared by every installer with the same product code; a patch
                    // matching no installer is built but attached to none.
                    if (patch.ProductCode == newProduct.ProductCode)
                        patchesToUse.Add(patch);
                }

                // Associate the list of patches to use with this MSI.
                newProduct.Patches = patchesToUse;

                // Add the new MSI to the list of contents for this package.
                package.AddProduct(newProduct);
            }
        }

        #endregion ////////////////////////////////////////////////////////////////////////////////////////////////////

        #region Helpers

        /// <summary>
        /// Get a map of file locals and their data for easy access below.
        /// </summary>
        /// <param name="data">The list of FileReference data from the serialized data for a package.</param>
        /// <returns>The hash table collection with file locals as the keys.</returns>
        private static Dictionary<string, FileReferenceData> CollectFileReferenceData(DeliveryPackageData data)
        {
            // Keyed by local path; duplicate local paths in the file references make Add throw
            // ArgumentException.
            Dictionary<string, FileReferenceData> fileInfo = new Dictionary<string, FileReferenceData>();

            foreach (FileReferenceData fileRef in data.FileContent.FileReferences)
            {
                fileInfo.Add(fileRef.LocalPath, fileRef);
            }

            return fileInfo;
        }

        #endregion ////////////////////////////////////////////////////////////////////////////////////////////////////
    }
}
