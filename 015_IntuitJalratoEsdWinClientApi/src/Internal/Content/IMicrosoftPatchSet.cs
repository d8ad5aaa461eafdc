using System.Collections.Generic;

using Intuit.Jalrato.Esd.Core.Specific.Installation;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.Content
{
    /// <summary>
    ///   Describes a set of Windows Installer patches.
    /// </summary>
    internal interface IMicrosoftPatchSet
    {
        List<MsiPatchMetaInfo> MicrosoftPatchMetaInfoList { get; }

        string InstallCommandLine { get; }

        /// <summary>
        /// Settable, unlike the other members, so code that reads the patch set can assign the
        /// model.
        /// </summary>
        PatchingModel PatchingModel { get; set; }
    }
}
