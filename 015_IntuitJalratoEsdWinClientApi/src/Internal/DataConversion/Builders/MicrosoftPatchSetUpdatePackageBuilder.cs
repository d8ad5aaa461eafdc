using System;
using System.Collections.Generic;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Content;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.DataConversion.Builders
{
    /// <summary>
    /// Fills a MicrosoftPatchSetUpdatePackage from delivered package data, and resolves each patch
    /// file to its size and signature by local path.
    /// </summary>
    internal class MicrosoftPatchSetUpdatePackageBuilder : DeliveryPackageBuilder<MicrosoftPatchSetUpdatePackage>
    {
        #region Constructors
        internal MicrosoftPatchSetUpdatePackageBuilder()
        {
        }
        #endregion Constructors

        #region Helper Methods
        /// <summary>
        /// Every patch file name listed in the patch set must match a file reference's local path,
        /// or the dictionary lookups below throw KeyNotFoundException.
        /// </summary>
        protected override void BuildDerivedPackageFromData( MicrosoftPatchSetUpdatePackage package, DeliveryPackageData data )
        {
            // Initialize the common update content.
            package.UpdateInfo = data.UpdateInfo;
            package.InstallerInfo = data.InstallerInfo;

            // Initialize non-Microsoft specific items from the content package's data.
            if (data.MicrosoftPatchSet.FallbackPatch != null)
            {
                package.FallbackPatch = data.MicrosoftPatchSet.FallbackPatch;
                // The fallback patch is either a full installer or a patch file, and its file name
                // is taken from whichever data is present.
                string fileName;
                if(package.FallbackPatch.MicrosoftInstallerData != null)
                {
                    fileName = package.FallbackPatch.MicrosoftInstallerData.InstallerFileName;
                }
                else
                {
                    fileName = package.FallbackPatch.MicrosoftPatchData.PatchFileName;
                }
                // The first reference whose local path equals the file name wins. If none matches,
                // FallbackPatchFileReference is left unset.
                foreach (FileReferenceData fileReference in data.FileContent.FileReferences)
                {
                    if (fileReference.LocalPath == fileName)
                    {
                        package.FallbackPatchFileReference = fileReference;
                        break;
                    }
                }
            }

            // Get the file signatures for all patch files.
            Dictionary<string, SignatureData> patchFileSignatures = CollectSignatures( data );

            // Get the file sizes for all patch files.
            Dictionary<string, long> patchSizes = CollectFileSizes( data );

            // Initialize Microsoft specific items from the content package's data.
            package.InstallCommandLine = data.MicrosoftPatchSet.CommandLineArgs;
            foreach (MicrosoftPatchData patchData in data.MicrosoftPatchSet.MicrosoftPatches)
            {
                package.AddMicrosoftPatchMetaInfo( patchData.PatchXml, patchData.PatchFileName, patchSizes[ patchData.PatchFileName ], patchFileSignatures[ patchData.PatchFileName ] );
            }

            // Determine the patching model type.
            string patchingModel = data.MicrosoftPatchSet.PatchingModel;
            // An empty or missing model means Custom, except for DALVEVIK-domain targets that have a
            // parent name, which default to LeapFrog.
            if (string.IsNullOrEmpty(patchingModel))
            {
                package.PatchingModel = PatchingModel.Custom;

                // Packages of the "DALVEVIK" domain with a parent use the "leap frog" patching strategy by default.
                if (package.DeliveryTarget != null && package.DeliveryTarget.ParentName != null && package.DeliveryTarget.Domain == "DALVEVIK")
                {
                    package.PatchingModel = PatchingModel.LeapFrog;
                }
            }
            else
            {
                package.PatchingModel = (PatchingModel)Enum.Parse( typeof( PatchingModel ), patchingModel, true );
            }
        }
        /// <summary>
        /// Duplicate local paths make Dictionary.Add throw, so file references must have unique
        /// local paths.
        /// </summary>
        private static Dictionary<string, SignatureData> CollectSignatures( DeliveryPackageData data )
        {
            Dictionary<string, SignatureData> result = new Dictionary<string, SignatureData>();

            foreach (var fileReference in data.FileContent.FileReferences)
            {
                result.Add(fileReference.LocalPath, fileReference.Signature);
            }
            return result;
        }

        /// <summary>
        /// Same uniqueness rule as CollectSignatures: a repeated local path throws on Add.
        /// </summary>
        private static Dictionary<string, long> CollectFileSizes( DeliveryPackageData data )
        {
            Dictionary<string, long> result = new Dictionary<string, long>();

            foreach (FileReferenceData fileReference in data.FileContent.FileReferences)
            {
                result.Add( fileReference.LocalPath, fileReference.FileSize );
            }
            return result;
        }
        #endregion Helper Methods
    }
}
