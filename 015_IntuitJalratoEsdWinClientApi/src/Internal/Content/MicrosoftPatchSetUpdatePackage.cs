/*
 * Models an update delivered as a set of Windows Installer patches, with an optional fallback
 * package (an MSP or a full MSI) used after the latest install attempt failed. GetFallbackMode,
 * from FallbackPatch and the latest InstallUpdateActivity, decides between the normal patch list
 * and the fallback, and FileContent, InstallableContentSizeInBytes,
 * IsAdministratorRequiredToInstall and GetProvider all branch on that decision. Install may first
 * run the automatic fix tied to result code 1612 when the user is an administrator, then builds an
 * install provider and passes it to DoInstall. Setting MockInstallProvider replaces provider
 * building.
 */
namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.Content
{
    using Intuit.Jalrato.Esd.Core.Portable.Definitions;
    using Intuit.Jalrato.Esd.Core.Portable.Logging;
    using Intuit.Jalrato.Esd.Core.Specific.Installation;
    using Intuit.Jalrato.Esd.Core.Specific.Installation.Fix1612;
    using Intuit.Jalrato.Esd.Core.Specific.Utilities;
    using Intuit.Jalrato.Esd.WinClient.Api;
    using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
    using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Windows.Forms;

    internal class MicrosoftPatchSetUpdatePackage : UpdatePackage, IMicrosoftPatchSet
    {
        /// <summary>
        /// Null means no fallback exists, which keeps FallbackMode false whatever the latest
        /// activity was.
        /// </summary>
        internal FallbackPatchData mFallbackPatch;
        /// <summary>
        /// Every patch added through AddMicrosoftPatchMetaInfo, in insertion order;
        /// MicrosoftPatchMetaInfoList returns this same instance.
        /// </summary>
        internal List<MsiPatchMetaInfo> mMicrosoftPatchMetaInfoList = new List<MsiPatchMetaInfo>();


        public MicrosoftPatchSetUpdatePackage()
        {
        }

        public override bool IsAdministratorRequiredToInstall
        {
            get
            {
                // With IsXP false, an OS major version below 6 forces administrator; when IsXP is
                // true this version test is skipped. Each later check can only add a reason to
                // require administrator, and false is returned only when none applies.
                if (!WindowsUtilities.IsXP)
                {
                    if (Environment.OSVersion.Version.Major < 6)
                    {
                        mLog.Debug("IsAdministratorRequiredToInstall = true (OS does not support UAC patching)");
                        return true;
                    }
                }

                if (!MsiHelper.IsNonAdministratorPatchingSupported())
                {
                    mLog.Debug("IsAdministratorRequiredToInstall = true (DisableLUAPatching = \"1\")");
                    return true;
                }

                if (FallbackMode == true)
                {
                    if (FallbackPatch.MicrosoftInstallerData != null)
                    {
                        mLog.Debug("IsAdministratorRequiredToInstall = true (Fallback patch is MSI");
                        // msp wraps msi, so doesn't support per-user patching.
                        return true;
                    }

                    // The fallback patch XML is parsed into an MsiPatchMetaInfo only to read the
                    // product code it targets.
                    MsiPatchMetaInfo fallbackPatch = new MsiPatchMetaInfo(
                        FallbackPatch.MicrosoftPatchData.PatchXml,
                        FallbackPatch.MicrosoftPatchData.PatchFileName,
                        FallbackPatchFileReference.FileSize);
                    //applicability criteria 
                    if (DoesProductSupportNonAdministratorPatching(fallbackPatch.ProductCode) == false)
                    {
                        return true;
                    }
                }
                else
                {
                    // In normal mode each patch that will be installed (all of them, or only
                    // applicable ones when UseApplicableContentOnly is true) is checked, and the
                    // first product that cannot be patched without administrator decides the
                    // result.
                    foreach (MsiPatchMetaInfo patch in MicrosoftPatchMetaInfoList)
                    {
                        if (UseApplicableContentOnly == false || patch.IsApplicable == true)
                        {
                            //applicability criteria 
                            if (DoesProductSupportNonAdministratorPatching(patch.ProductCode) == false)
                            {
                                return true;
                            }
                        }
                    }
                }

                // A pending 1612 fix needs administrator rights, so after a 1612 failure this
                // property stays true even when every patch allows per-user patching.
                bool requiresAdministrator = false;
                if (CanAutomaticFixBeApplied(out requiresAdministrator) == true)
                {
                    if (requiresAdministrator == true)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// A product that is not installed counts as not blocking per-user patching, so only
        /// installed products can force administrator here.
        /// </summary>
        private static bool DoesProductSupportNonAdministratorPatching(string productCode)
        {
            if (MsiHelper.IsProductInstalled(productCode) == false)
            {
                return true;
            }
            return MsiHelper.DoesProductSupportNonAdministratorPatching(productCode);
        }

        /// <summary>
        /// Returns true only when the latest activity exists, failed and carries result code 1612,
        /// and in that case also sets requiresAdministrator to true, so the callers' inner check
        /// always follows the outer one.
        /// </summary>
        private bool CanAutomaticFixBeApplied(out bool requiresAdministrator)
        {
            requiresAdministrator = false;

            InstallUpdateActivity latestActivity = GetLatestActivity();
            if (latestActivity != null)
            {
                if (latestActivity.IsFailure == true)
                {
                    int? resultCode = latestActivity.ResultCode;
                    if (resultCode == 1612)
                    {
                        requiresAdministrator = true;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Targets the product code of the first patch in the full list, not the
        /// applicable-filtered one; a malformed code makes the Guid constructor throw, and any
        /// exception from the fix is only logged so Install goes on.
        /// </summary>
        private void ApplyAutomaticFix()
        {
            try
            {
                if (MicrosoftPatchMetaInfoList.Count > 0)
                {
                    MsiProductInfo msiProductInfo = new MsiProductInfo(new Guid(MicrosoftPatchMetaInfoList[0].ProductCode));
                    Collection<MsiProductGroupInfo> msiProductGroupInfoCollection = new Collection<MsiProductGroupInfo>();
                    msiProductGroupInfoCollection.Add(new MsiProductGroupInfo(msiProductInfo));
                    Fix1612 fix1612 = new Fix1612();
                    fix1612.Fix(msiProductGroupInfoCollection);
                }
            }
            catch (Exception e)
            {
                mLog.Error(e);
            }
        }

        public override void Install(bool userSolicited, IWin32Window ownerWindow, out bool userCanceled)
        {
            // Use 1612 fix if possible.
            bool requiresAdministrator = false;
            // The fix runs only when the current user is an administrator; otherwise it is
            // skipped. In both cases the provider is built and DoInstall runs.
            if (CanAutomaticFixBeApplied(out requiresAdministrator) == true)
            {
                if (requiresAdministrator == true)
                {
                    if (WindowsUtilities.IsCurrentUserRunningAsAnAdmin() == true)
                    {
                        // We want to bury this error in this case, not tell the user.
                        ApplyAutomaticFix();
                    }
                }
            }

            IInstallProvider provider = GetProvider();
            DoInstall(provider, userSolicited, ownerWindow, out userCanceled);
        }

        internal IInstallProvider MockInstallProvider { get; set; }

        private IInstallProvider GetProvider()
        {
            // A set MockInstallProvider replaces all of the selection below.
            if (this.MockInstallProvider != null) { return this.MockInstallProvider; }

            MsiInstallProvider installProvider = new MsiInstallProvider(GetFilesSubDirectory());

            if (FallbackMode == true)
            {
                if (FallbackPatch.MicrosoftInstallerData != null)
                {
                    // An MSI fallback takes name, product code and version from the fallback
                    // installer data, but size and signature from FallbackPatchFileReference, and
                    // carries over both install and reinstall arguments.
                    installProvider.Product = new MsiInfo(
                        FallbackPatch.MicrosoftInstallerData.InstallerFileName,
                        FallbackPatch.MicrosoftInstallerData.ProductCode,
                        FallbackPatch.MicrosoftInstallerData.ProductVersion,
                        this.FallbackPatchFileReference.FileSize,
                        this.FallbackPatchFileReference.Signature );
                    
                    installProvider.Product.InstallCommandLineArgs =
                        FallbackPatch.MicrosoftInstallerData.InstallCommandLineArgs;
                    installProvider.Product.ReinstallCommandLineArgs =
                        FallbackPatch.MicrosoftInstallerData.ReinstallCommandLineArgs;
                }
                else
                {
                    // An MSP fallback becomes a one-item patch list with its own command line, in
                    // place of the package's patches.
                    MsiPatchMetaInfo fallbackPatch = new MsiPatchMetaInfo(
                        FallbackPatch.MicrosoftPatchData.PatchXml,
                        FallbackPatch.MicrosoftPatchData.PatchFileName,
                        this.FallbackPatchFileReference.FileSize, 
                        this.FallbackPatchFileReference.Signature);
                    installProvider.Patches = new List<MsiPatchMetaInfo>() { fallbackPatch };
                    installProvider.InstallCommandLine = FallbackPatch.MicrosoftPatchData.CommandLineArgs;
                }
            }
            else
            {
                // Normal mode uses the same filtered list that InstallableContentSizeInBytes sums,
                // with the package-wide InstallCommandLine.
                installProvider.Patches = GetPatchesToInstall();
                installProvider.InstallCommandLine = InstallCommandLine;
            }

            return installProvider;
        }

        /// <summary>
        /// Same rule as the MSI product filter: a new list of applicable patches when filtering,
        /// otherwise the field list itself.
        /// </summary>
        private List<MsiPatchMetaInfo> GetPatchesToInstall()
        {
            List<MsiPatchMetaInfo> microsoftPatches;
            if (UseApplicableContentOnly == true)
            {
                microsoftPatches = new List<MsiPatchMetaInfo>();
                foreach (MsiPatchMetaInfo patch in this.mMicrosoftPatchMetaInfoList)
                {
                    if (patch.IsApplicable == true)
                    {
                        microsoftPatches.Add(patch);
                    }
                }
            }
            else
            {
                microsoftPatches = this.mMicrosoftPatchMetaInfoList;
            }

            return microsoftPatches;
        }

        internal override FileContentData FileContent
        {
            get
            {
                // In fallback mode only the fallback file is offered: the content keeps the base
                // network base URI but lists just FallbackPatchFileReference.
                if (FallbackMode == true)
                {
                    FileContentData fileContent = new FileContentData();
                    fileContent.ContentNetworkBaseUri = base.FileContent.ContentNetworkBaseUri;
                    fileContent.FileReferences = new FileReferenceData []{ FallbackPatchFileReference };
                    return fileContent;
                }
                else if (UseApplicableContentOnly == true)
                {
                    return MsiPatchMetaInfo.GetApplicableContentData(
                        mMicrosoftPatchMetaInfoList,
                        base.FileContent);
                }
                return base.FileContent;
            }
            set
            {
                base.FileContent = value;
            }
        }

        public List<MsiPatchMetaInfo> MicrosoftPatchMetaInfoList
        {
            get
            {
                return this.mMicrosoftPatchMetaInfoList;
            }
        }

        internal void AddMicrosoftPatchMetaInfo(string xml, string fileName, long fileSize, SignatureData signatureData)
        {
            MsiPatchMetaInfo microsoftPatchMetaInfo = new MsiPatchMetaInfo(xml, fileName, fileSize, signatureData);
            this.mMicrosoftPatchMetaInfoList.Add(microsoftPatchMetaInfo);
        }

        internal FallbackPatchData FallbackPatch
        {
            get
            {
                return this.mFallbackPatch;
            }
            set
            {
                this.mFallbackPatch = value;
            }
        }

        /// <summary>
        /// Read without null checks in fallback mode for size, signature and file content, so it
        /// must be set whenever FallbackPatch is.
        /// </summary>
        internal FileReferenceData FallbackPatchFileReference { get; set; }

        /// <summary>
        /// FallbackMode and FallbackTrigger each re-run GetFallbackMode, which reads the latest
        /// activity again, so both reflect the history at the moment of the call.
        /// </summary>
        internal override bool FallbackMode
        {
            get
            {
                int? fallbackTrigger = null;
                return GetFallbackMode(ref fallbackTrigger);
            }
        }

        internal override int? FallbackTrigger
        {
            get
            {
                int? fallbackTrigger = null;
                if (GetFallbackMode(ref fallbackTrigger) == true)
                {
                    return fallbackTrigger;
                }
                return null;
            }
        }

        /// <summary>
        /// Order of checks: no fallback package or no recorded activity means normal mode; a
        /// successful activity keeps the fallback state it recorded; a failure switches to fallback
        /// unless its code is excluded. Example: a failure with code 1618 stays in normal mode, a
        /// failure with 1612 turns fallback on with trigger 1612, and a failure with no result code
        /// turns it on with a null trigger.
        /// </summary>
        private bool GetFallbackMode(ref int? fallbackTrigger)
        {
            if (FallbackPatch == null)
            {
                return false;
            }

            InstallUpdateActivity activity = GetLatestActivity();
            if (activity == null)
            {
                return false;
            }

            if (activity.IsSuccessful == true)
            {
                // This value is determined by the service team. It's meaning is how the activity ended.
                return activity.FallbackMode;
            }

            if (activity.ResultCode.HasValue == true)
            {
                if (mFallbackExclusions.Contains(activity.ResultCode.Value) == true)
                {
                    return false;
                }
            }

            fallbackTrigger = activity.ResultCode;
            return true;
        }

        public override long InstallableContentSizeInBytes
        {
            get 
            {
                long total = 0;
                // Fallback size is the fallback file alone; otherwise patch sizes are summed, e.g.
                // applicable patches of 300 and 200 bytes give 500, and an empty list gives 0.
                if (FallbackMode == true)
                {
                    total = FallbackPatchFileReference.FileSize;
                }
                else
                {
                    List<MsiPatchMetaInfo> patchesToInstall = GetPatchesToInstall();
                    foreach (MsiPatchMetaInfo patch in patchesToInstall)
                    {
                        total += patch.FileSize;
                    }
                }
                return total;
            }
        }

        /// <summary>
        /// Passes the size chosen above, fallback or patch set, to the base size-based estimate.
        /// </summary>
        public override TimeSpan? CalculateTimeEstimate()
        {
            return CalculateTimeEstimate(this.InstallableContentSizeInBytes);
        }

        public PatchingModel PatchingModel { get; set; }

        private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Failure codes that never trigger fallback; static, so shared by every package instance.
        /// </summary>
        private static List<int> mFallbackExclusions = new List<int>() {1307, 1618, 1625, 1704, 1925 };
    }
}
