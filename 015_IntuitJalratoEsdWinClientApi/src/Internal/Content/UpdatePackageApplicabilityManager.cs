using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.Content
{
    /// <summary>
    /// A class for determining the applicable sequence of Microsoft update packages.
    /// </summary>
    internal static class UpdatePackageApplicabilityManager
    {
        #region Public Methods
        /// <summary>
        /// A package counts as applicable only if it survives sequencing on its own. Any
        /// non-Microsoft package always yields false.
        /// </summary>
        internal static bool IsUpdatePackageApplicable( UpdatePackage package )
        {
            Collection< UpdatePackage > filtered = DetermineUpdatePackageSequence( new ReadOnlyCollection< UpdatePackage >( new List< UpdatePackage >{ package } ) );
            return (filtered.Count == 1);
        }

        /// <summary>
        /// This is the entry point for determining the sequence of update packages, which currently only filters down to applicable Microsoft packages.
        /// </summary>
        /// <param name="packages"></param>
        /// <returns></returns>
        internal static Collection< UpdatePackage > DetermineUpdatePackageSequence(ReadOnlyCollection<UpdatePackage> packages)
        {
            // Only Microsoft installer-set and patch-set packages are passed on. Every other type
            // is dropped from the result.
            Collection< UpdatePackage > retValue = new Collection<UpdatePackage>();

            // First collect all packages that have content to be installed by Microsoft installers.
            Collection< UpdatePackage > packagesOfOtherType = new Collection<UpdatePackage>();
            foreach (UpdatePackage package in packages)
            {
                if (package is MicrosoftInstallerSetUpdatePackage || package is MicrosoftPatchSetUpdatePackage)
                {
                    packagesOfOtherType.Add( package );
                }
            }

            // Determine the sequence of update packages that have content to be installed by Microsoft installers.
            if (packagesOfOtherType.Count > 0)
            {
                // A new handler is created per call, so the patched-product state never carries
                // over between calls.
                MicrosoftUpdatePackageApplicabilityHandler applicabilityHandler = new MicrosoftUpdatePackageApplicabilityHandler();
                Collection< UpdatePackage > determinedDetailedApplicableSequence = applicabilityHandler.DetermineUpdatePackageSequence( new ReadOnlyCollection< UpdatePackage >( packagesOfOtherType ) );
                foreach (UpdatePackage package in determinedDetailedApplicableSequence)
                {
                    retValue.Add( package );
                }
            }

            return retValue;
        }
        #endregion Public Methods
    }
}
