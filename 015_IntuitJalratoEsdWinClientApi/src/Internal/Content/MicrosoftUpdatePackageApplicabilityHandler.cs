/*
 * Filters a list of update packages down to the Microsoft patch-set and installer-set packages
 * that apply to this machine, returning the applicable patch sets first and the applicable
 * installer sets after them. Patch sets are pre-filtered so that only the highest leap-frog
 * version per product survives, sorted by publish date, and then have their MSI patches pooled and
 * sequenced through MsiHelper. The latest-published package carrying each applicable patch is kept
 * and flagged to use only its applicable content. Product codes patched this way go into
 * mPatchedProductCodes, which the installer-set step reads to skip those products, so the
 * patch-set step has to run first in each call. If anything throws, the caller gets the input back
 * unfiltered.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Collections.ObjectModel;
using Intuit.Jalrato.Esd.Core.Portable.Logging;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.Content
{
    /// <summary>
    /// A class for determining the applicable sequence of Microsoft update packages.
    /// </summary>
    internal class MicrosoftUpdatePackageApplicabilityHandler : UpdatePackageApplicabilityHandler
    {
        #region Properties
        /// <summary>
        /// One logger shared by the static and instance methods, created for the declaring type
        /// found by reflection.
        /// </summary>
        private static readonly ApiLogger sLogger = ApiLogger.GetInstance( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );
        #endregion Properties
        #region Public Methods
        public override Collection< UpdatePackage > DetermineUpdatePackageSequence(ReadOnlyCollection<UpdatePackage> packages)
        {
            try
            {
                // Cleared so that product codes from an earlier call on the same instance cannot
                // hide installer sets now. The patch-set step below refills it before the
                // installer-set step reads it.
                mPatchedProductCodes.Clear();

                Collection<UpdatePackage> filtered = new Collection<UpdatePackage>();

                // Bulk process all patch set update packages.
                Collection< MicrosoftPatchSetUpdatePackage > microsoftPatchSetUpdatePackages = GetPreFilteredAndSortedMicrosoftPatchSetUpdatePackages(packages);
                // With no patch sets, mPatchedProductCodes stays empty, so no installer-set
                // product is skipped as already patched.
                if (microsoftPatchSetUpdatePackages.Count > 0)
                {
                    Collection< MicrosoftPatchSetUpdatePackage > applicableMicrosoftPatchSetUpdatePackages = GetApplicableMicrosoftPatchSetUpdatePackages( microsoftPatchSetUpdatePackages );
                    foreach (MicrosoftPatchSetUpdatePackage applicableMicrosoftPatchSetUpdatePackage in applicableMicrosoftPatchSetUpdatePackages)
                    {
                        filtered.Add(applicableMicrosoftPatchSetUpdatePackage);
                    }
                }

                // Bulk process all installer set update packages.
                Collection< MicrosoftInstallerSetUpdatePackage > microsoftInstallerSetUpdatePackages = GetSortedMicrosoftInstallerSetUpdatePackages(packages);
                // This step comes second because it excludes products recorded in
                // mPatchedProductCodes by the patch-set step.
                if (microsoftInstallerSetUpdatePackages.Count > 0)
                {
                    Collection< MicrosoftInstallerSetUpdatePackage > applicableMicrosoftInstallerSetUpdatePackages = GetApplicableMicrosoftInstallerSetUpdatePackages( microsoftInstallerSetUpdatePackages );
                    foreach (MicrosoftInstallerSetUpdatePackage applicableMicrosoftInstallerSetUpdatePackage in applicableMicrosoftInstallerSetUpdatePackages)
                    {
                        filtered.Add(applicableMicrosoftInstallerSetUpdatePackage);
                    }
                }

                return filtered;
            }
            catch(Exception x)
            {
                // IsApplicable and UseApplicableContentOnly flags already set on packages before
                // the failure are left set.
                sLogger.Error( "Failed to determine the update package sequence.", x );
                // The fallback is the whole input, non-Microsoft packages included, in its
                // original order.
                return ConvertToCollection< UpdatePackage >( packages );
            }
        }
        #endregion Public Methods

        #region Private/Protected/Internal Methods

        /// <summary>
        /// Pre-filter and sort Microsoft patch sets.
        /// </summary>
        /// <param name="packages"></param>
        /// <returns></returns>
        private static Collection< MicrosoftPatchSetUpdatePackage > GetPreFilteredAndSortedMicrosoftPatchSetUpdatePackages(ReadOnlyCollection<UpdatePackage> packages)
        {
            // Selects patch sets by runtime type. Leap-frog pruning happens before sorting, so the
            // sort sees only the surviving packages.
            Collection< MicrosoftPatchSetUpdatePackage > preFiltered = new Collection<MicrosoftPatchSetUpdatePackage>();
            foreach (UpdatePackage package in packages)
            {
                if (package is MicrosoftPatchSetUpdatePackage)
                {
                    preFiltered.Add((MicrosoftPatchSetUpdatePackage)package);
                }
            }

            Collection< MicrosoftPatchSetUpdatePackage > interimPackages = PreFilterAvailablePackages(preFiltered);

            // Oldest publish date comes first. Later steps depend on this order, because they pick
            // the last-listed candidate as the newest one.
            return SortUpdatePackages(new ReadOnlyCollection< MicrosoftPatchSetUpdatePackage >( interimPackages ));
        }
        /// <summary>
        /// Get the applicable Microsoft patch sets.
        /// </summary>
        /// <remarks>
        /// This function assumes the incoming patch sets have been pre-filtered and pre-sorted appropriately.
        /// </remarks>
        /// <param name="patchSetPackages"></param>
        /// <returns></returns>
        private Collection< MicrosoftPatchSetUpdatePackage > GetApplicableMicrosoftPatchSetUpdatePackages(Collection<MicrosoftPatchSetUpdatePackage> patchSetPackages)
        {
            // Get the combined list of patches and the lists of patch sets associated with each patch.
             Dictionary< string, List< MicrosoftPatchSetUpdatePackage > > xmlToPatchSetPackagesMap = new Dictionary< string, List< MicrosoftPatchSetUpdatePackage > >();
            // Each distinct patch XML enters allPatches once, as the first meta-info seen for it,
            // while the map lists every package carrying that XML in sorted order. This lets one
            // MSI sequencing pass run over all packages and then map each winning patch back to a
            // package.
            List< MsiPatchMetaInfo > allPatches = new List<MsiPatchMetaInfo>();

            foreach (MicrosoftPatchSetUpdatePackage patchSetPackage in patchSetPackages)
            {
                // A fallback-mode package whose fallback patch has patch data contributes only
                // that fallback patch. Any other package, including a fallback-mode one without
                // patch data, contributes its regular patch list.
                if (patchSetPackage.FallbackMode && patchSetPackage.FallbackPatch.MicrosoftPatchData != null)
                {
                    MsiPatchMetaInfo patchMetaInfo = new MsiPatchMetaInfo( patchSetPackage.FallbackPatch.MicrosoftPatchData.PatchXml, patchSetPackage.FallbackPatch.MicrosoftPatchData.PatchFileName, 0 );
                    // A patch XML shared by several packages is sequenced once, but every carrying
                    // package is still recorded as a candidate for it.
                    if (!xmlToPatchSetPackagesMap.ContainsKey( patchMetaInfo.Xml ))
                    {
                        xmlToPatchSetPackagesMap.Add( patchMetaInfo.Xml, new List<MicrosoftPatchSetUpdatePackage>() );
                        allPatches.Add( patchMetaInfo );
                    }
                    xmlToPatchSetPackagesMap[ patchMetaInfo.Xml ].Add( patchSetPackage );
                }
                else
                {
                    foreach (MsiPatchMetaInfo patchMetaInfo in patchSetPackage.MicrosoftPatchMetaInfoList)
                    {
                        if (!xmlToPatchSetPackagesMap.ContainsKey( patchMetaInfo.Xml ))
                        {
                            xmlToPatchSetPackagesMap.Add( patchMetaInfo.Xml, new List<MicrosoftPatchSetUpdatePackage>() );
                            allPatches.Add( patchMetaInfo );
                        }
                        xmlToPatchSetPackagesMap[ patchMetaInfo.Xml ].Add( patchSetPackage );
                    }
                }
            }

            // Determine the applicable patches.
            List< MsiPatchMetaInfo > applicablePatches = GetApplicablePatches( allPatches );

            // Determine the packages associated with the applicable patches.
            Collection< MicrosoftPatchSetUpdatePackage > applicablePatchSetPackages = new Collection<MicrosoftPatchSetUpdatePackage>();
            // The loop follows the order returned by MsiHelper, so each package appears at the
            // position of its first applicable patch.
            foreach (MsiPatchMetaInfo applicablePatch in applicablePatches)
            {
                List< MicrosoftPatchSetUpdatePackage > candidatePatchSetPackages = xmlToPatchSetPackagesMap[ applicablePatch.Xml ];
                // The last candidate is the latest-published carrier. For example, if packages A
                // (January) and B (March) both carry patch X, B is chosen for X and A is not added
                // on X's account.
                MicrosoftPatchSetUpdatePackage applicablePatchSetPackage = candidatePatchSetPackages[ candidatePatchSetPackages.Count - 1 ];

                // The match is searched only in the package's regular patch list. For a
                // fallback-mode package that list is not where the fallback patch meta-info came
                // from.
                foreach (MsiPatchMetaInfo patchMetaInfo in applicablePatchSetPackage.MicrosoftPatchMetaInfoList)
                {
                    if (patchMetaInfo.Xml.Equals( applicablePatch.Xml ))
                    {
                        patchMetaInfo.IsApplicable = true;
                        break;
                    }
                }

                // This flag also tells CheckForMissingLeapFrogBridges which leap-frog packages won
                // at least one patch.
                applicablePatchSetPackage.UseApplicableContentOnly = true;
                // A package that wins several patches is added only once.
                if (!applicablePatchSetPackages.Contains( applicablePatchSetPackage ))
                {
                    applicablePatchSetPackages.Add( applicablePatchSetPackage );
                }

                // This is needed by the other function...
                if (!mPatchedProductCodes.Contains( applicablePatch.ProductCode ))
                {
                    // The installer-set step uses these codes to skip products that patching
                    // already covers.
                    mPatchedProductCodes.Add( applicablePatch.ProductCode );
                }
            }

            // Runs after every winner has been flagged; its errors are caught inside, so the
            // result returned here is unaffected.
            CheckForMissingLeapFrogBridges(patchSetPackages);
            return applicablePatchSetPackages;
        }

        /// <summary>
        /// For each leap-frog package that won no patch, compares its first patch's UpdatedVersion
        /// with the installed product version. If the package would raise the version, it logs an
        /// error and records a system activity, at most once per 24 hours for the same message. Any
        /// exception is logged and swallowed.
        /// </summary>
        private static void CheckForMissingLeapFrogBridges(Collection< MicrosoftPatchSetUpdatePackage > packages)
        {
            // Leap frog packages are expected to update directly from version A to version Z if there is a transitive dependency chain A -> B -> C -> D -> ... -> Z.
            // This bit of code checks for leap frog packages that are not applicable although a newer version would be installed by them, and logs the missing bridge.

            try
            {
                // Both objects are created lazily, only once a message actually has to be
                // recorded.
                DeliveryPackageDataAccessor deliveryPackageDataAccessor = null;
                ApplicationSettings appSettings = null;

                foreach (var update in packages)
                {
                    if (update.PatchingModel == PatchingModel.LeapFrog && !update.UseApplicableContentOnly)
                    {
                        // The first meta-info stands for the whole package. An empty list throws,
                        // which the catch below absorbs.
                        string productCode = update.MicrosoftPatchMetaInfoList[0].ProductCode;
                        string existingVersion = MsiHelper.GetProductVersion( productCode );
                        // An empty version string means the product is not installed, so there is
                        // no bridge to report.
                        if (existingVersion.Length > 0)
                        {
                            Version patchedVersion = update.MicrosoftPatchMetaInfoList[0].UpdatedVersion;
                            // Example: installed 1.0, with an unchosen leap-frog package updating
                            // to 3.0, is reported as a missing bridge from 1.0 to 3.0. If the
                            // package only updates to 1.0 or lower, nothing is reported.
                            if (patchedVersion != null && patchedVersion > new Version( existingVersion ))
                            {
                                string message = string.Format( CultureInfo.InvariantCulture, "Leap frog package '{0}' is missing bridge from version {1} to {2} of product '{3}'.", update.GetUniqueId(), existingVersion, patchedVersion, productCode );
                                sLogger.Error( message, false );

                                {
                                    if (deliveryPackageDataAccessor == null)
                                    {
                                        string persistentStoreDirectory = ApplicationDescriptor.GetPersistentStoreDirectory( RegistrationManager.CachedApplicationId );
                                        deliveryPackageDataAccessor = new DeliveryPackageDataAccessor( persistentStoreDirectory );
                                    }

                                    DateTime? timestamp; // Will be passed by reference.
                                    // timestamp.Value is read only when an earlier entry exists,
                                    // because of the short-circuit. An entry logged 23 hours ago
                                    // suppresses the record, while one logged 25 hours ago lets it
                                    // be written again. Times use local DateTime.Now.
                                    if (!deliveryPackageDataAccessor.HasSystemActivityBeenLogged( FailedToDetermineLeapFrogBridgeActivityCode, message, out timestamp ) || (DateTime.Now - timestamp.Value >= new TimeSpan( 24, 0, 0 ))) // Allow once every 24 hours; to be sure people see the message.... We don't want this message potentially over and over and over again in a for loop.
                                    {
                                        if (appSettings == null)
                                        {
                                            appSettings = new ApplicationSettings( RegistrationManager.CachedApplicationId );
                                        }

                                        // Start and end times are both the current time. The
                                        // metrics flag comes from the application's settings.
                                        deliveryPackageDataAccessor.LogSystemActivity( RegistrationManager.CachedApplicationId, DateTime.Now, DateTime.Now, FailedToDetermineLeapFrogBridgeActivityCode, null, message, null, appSettings.IsMetricsSender );
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                sLogger.Error( "Failed to check for missing leap frog bridges.", x );
            }
        }

        /// <summary>
        /// Keeps non-leap-frog packages and versionless leap-frog packages as they are. Leap-frog
        /// packages with no applicable patch are dropped. Of the rest, only the one with the
        /// highest UpdatedVersion per product code survives, and the first package seen wins a
        /// version tie. Output order is not final, since the caller sorts afterwards.
        /// </summary>
        private static Collection<MicrosoftPatchSetUpdatePackage> PreFilterAvailablePackages(Collection<MicrosoftPatchSetUpdatePackage> packages)
        {
            Collection< MicrosoftPatchSetUpdatePackage > filtered = new Collection<MicrosoftPatchSetUpdatePackage>();
            Dictionary< string, SortedList< Version, MicrosoftPatchSetUpdatePackage > > leapFrogPackageMap = new Dictionary< string, SortedList< Version, MicrosoftPatchSetUpdatePackage > >();

            // Prefilter out available packages that are not usable and/or only use the highest version of leap frog packages.
            foreach (MicrosoftPatchSetUpdatePackage package in packages)
            {
                if (package.PatchingModel == PatchingModel.LeapFrog)
                {
                    // A leap-frog package is keyed by its first patch's product code and updated
                    // version. An empty patch list throws here.
                    string productCode = package.MicrosoftPatchMetaInfoList[ 0 ].ProductCode;
                    Version patchedVersion = package.MicrosoftPatchMetaInfoList[ 0 ].UpdatedVersion;
                    if (patchedVersion == null)
                    {
                        sLogger.Error( "Leap frog package '" + package.GetUniqueId() + "' has no UpdatedVersion." );
                        filtered.Add( package );
                    }
                    else
                    {
                        // First check if the leap-frog package applies to this system.
                        List< MsiPatchMetaInfo > applicablePatches = GetApplicablePatches( package.MicrosoftPatchMetaInfoList );
                        // The applicability test runs per package here and again later on the
                        // pooled patches.
                        if (applicablePatches.Count == 0)
                        {
                            sLogger.Info( "Excluding leap frog package '" + package.GetUniqueId() + "' as it contains no applicable patches." );
                            continue;
                        }

                        if (!leapFrogPackageMap.ContainsKey( productCode ))
                        {
                            leapFrogPackageMap.Add( productCode, new SortedList<Version,MicrosoftPatchSetUpdatePackage>() );
                        }
                        // Example: two packages for product P that both update to 2.0. The first
                        // seen keeps the slot and the second is excluded with a warning.
                        if (leapFrogPackageMap[ productCode ].ContainsKey( patchedVersion ))
                        {
                            sLogger.Warning( string.Format( CultureInfo.InvariantCulture, "Excluding leap frog package '{0}': same UpdatedVersion as '{1}' ({2})", package.GetUniqueId(), leapFrogPackageMap[ productCode ][ patchedVersion ].GetUniqueId(), patchedVersion ) );
                        }
                        else
                        {
                            leapFrogPackageMap[ productCode ].Add( patchedVersion, package );
                        }
                    }
                }
                else
                {
                    // Add all non-leap-frog packages.
                    filtered.Add( package );
                }
            }

            // Add leap frog packages with the highest version.
            foreach (string productCode in leapFrogPackageMap.Keys)
            {
                SortedList< Version, MicrosoftPatchSetUpdatePackage > leapFrogPackages = leapFrogPackageMap[ productCode ];
                // SortedList keeps keys ascending by Version comparison, so the last key is the
                // highest. Example: 1.2, 1.10 and 2.0 give 2.0, with 1.10 ranked above 1.2
                // numerically.
                Version highestVersion = leapFrogPackages.Keys[ leapFrogPackages.Keys.Count - 1 ];
                MicrosoftPatchSetUpdatePackage highestVersionPackage = leapFrogPackages[ highestVersion ];

                // This loop only logs the lower versions being dropped; they were never added to
                // filtered.
                for (int i = 0; i < leapFrogPackages.Keys.Count - 1; i++)
                {
                    Version key = leapFrogPackages.Keys[ i ];
                    MicrosoftPatchSetUpdatePackage package = leapFrogPackages[ key ];
                    sLogger.Debug( string.Format( CultureInfo.InvariantCulture, "Excluding leap frog package '{0}': UpdatedVersion ({1}) < UpdatedVersion of '{2}' ({3})", package.GetUniqueId(), key, highestVersionPackage.GetUniqueId(), highestVersion ) );
                }
                filtered.Add( highestVersionPackage );
            }

            return filtered;
        }

        /// <summary>
        /// Drops a patch only when both the installed version and the patch's UpdatedVersion are
        /// known and the patch would not raise the version. Example: with 5.1 installed, a patch to
        /// 5.1 is dropped and a patch to 5.2 is kept. A patch for a product that is not installed,
        /// or one with no UpdatedVersion, is always kept.
        /// </summary>
        private static List<MsiPatchMetaInfo> PreFilterAvailablePatches(List<MsiPatchMetaInfo> patches)
        {
            List< MsiPatchMetaInfo  > filtered = new List<MsiPatchMetaInfo>();
            Dictionary<string, Version> installedProducts = new Dictionary<string, Version>();

            // Prefilter out available patches that have an UpdatedVersion <= product version, since we currently don't support re-installation (TC 2035495 [p2]).
            foreach (MsiPatchMetaInfo patch in patches)
            {
                // Cache the installed product versions for association with MSI patches and their UpdatedVersions.
                if (!installedProducts.ContainsKey( patch.ProductCode ))
                {
                    // Each distinct product code is queried from MSI only once per call.
                    string productVersion = MsiHelper.GetProductVersion( patch.ProductCode );
                    if (productVersion.Length > 0)
                    {
                        installedProducts.Add( patch.ProductCode, new Version( productVersion ) );
                    }
                    else
                    {
                        // Null marks the product as not installed, and the entry is still added so
                        // that the lookup below always finds the key.
                        installedProducts.Add( patch.ProductCode, null );
                    }
                }
                Version installedProductVersion = installedProducts[ patch.ProductCode ];

                // If the patch needs to be and can be considered for installation, account for it in the set of patches that will be considered for application.
                if (installedProductVersion == null || patch.UpdatedVersion == null || installedProductVersion < patch.UpdatedVersion)
                {
                    filtered.Add( patch );
                }
                else
                {
                    sLogger.Debug( string.Format( CultureInfo.InvariantCulture, "Excluding patch '{0}': UpdatedVersion ({1}) <= ProductVersion ({2})", patch.PatchCode, patch.UpdatedVersion, installedProductVersion ) );
                }
            }

            return filtered;
        }

        /// <summary>
        /// Normal path: pre-filter by version, then let MsiHelper sequence the patches. On any
        /// exception the fallback skips the version pre-filter and keeps, in input order, every
        /// patch MsiHelper reports as not installed. A patch whose installed check throws is left
        /// out.
        /// </summary>
        private static List<MsiPatchMetaInfo> GetApplicablePatches(List<MsiPatchMetaInfo> patches)
        {
            // Determine the applicable patches.
            List< MsiPatchMetaInfo > applicablePatches;
            try
            {
                List< MsiPatchMetaInfo > filtered = PreFilterAvailablePatches(patches);

                // Determine the patch sequence.
                applicablePatches = MsiHelper.DeterminePatchSequence( filtered );
            }
            catch(Exception x)
            {
                sLogger.Error( "Failed to determine patch sequence. Falling back on Plan B.", x );

                // Consider all patches pre-filtered and pass them to the MsiHelper to determine patch sequence, falling back on MSI functionality to filter down to valid patches.
                // Note: No further filtering is used to determine applicable patches.
                applicablePatches = new List<MsiPatchMetaInfo>();
                foreach (MsiPatchMetaInfo patch in patches)
                {
                    try
                    {
                        if (! MsiHelper.IsPatchInstalled( patch ))
                        {
                            applicablePatches.Add( patch );
                        }
                    }
                    catch(Exception px)
                    {
                        sLogger.Error( "Failed to determine if patch '" + patch.PatchCode + "' is installed. Skipping.", px );
                    }
                }
            }

            return applicablePatches;
        }

        /// <summary>
        /// Same selection and date sort as for patch sets, but installer sets get no pre-filter.
        /// </summary>
        private static Collection< MicrosoftInstallerSetUpdatePackage > GetSortedMicrosoftInstallerSetUpdatePackages(ReadOnlyCollection<UpdatePackage> packages)
        {
            Collection< MicrosoftInstallerSetUpdatePackage > microsoftInstallerSetUpdatePackages = new Collection<MicrosoftInstallerSetUpdatePackage>();
            foreach (UpdatePackage package in packages)
            {
                if (package is MicrosoftInstallerSetUpdatePackage)
                {
                    microsoftInstallerSetUpdatePackages.Add( (MicrosoftInstallerSetUpdatePackage)package );
                }
            }
            return SortUpdatePackages(new ReadOnlyCollection<MicrosoftInstallerSetUpdatePackage>( microsoftInstallerSetUpdatePackages ));
        }

        /// <summary>
        /// For each product code, finds the highest version offered and the packages offering
        /// exactly that version, in sorted order. Example: A offers P 1.0 while B and C offer P
        /// 2.0, giving P → 2.0 with [B, C]. If P is not patched and is either absent or installed
        /// below 2.0, the last package, C, is chosen and its MsiInfo for P is flagged.
        /// </summary>
        private Collection< MicrosoftInstallerSetUpdatePackage > GetApplicableMicrosoftInstallerSetUpdatePackages(Collection< MicrosoftInstallerSetUpdatePackage > packages)
        {
            // Arrange and filter all MSI information.
            Dictionary< string, List< MicrosoftInstallerSetUpdatePackage > > productCodeToPatchSetPackagesMap = new Dictionary< string, List< MicrosoftInstallerSetUpdatePackage > >(); // Map from product code to update package with the (greatest) version.
            // productVersionMap holds the highest offered version per product code. Its key set is
            // also the list of products to check below.
            Dictionary< string, Version > productVersionMap = new Dictionary< string, Version >();

            foreach (MicrosoftInstallerSetUpdatePackage package in packages)
            {
                foreach (MsiInfo msiInfo in package.Products)
                {
                    string productCode = msiInfo.ProductCode;
                    // A ProductVersion string that Version cannot parse throws, and the public
                    // method's catch then returns the whole input.
                    Version productVersion = new Version( msiInfo.ProductVersion );

                    if (!productVersionMap.ContainsKey( productCode ))
                    {
                        productVersionMap.Add( productCode, productVersion );
                        productCodeToPatchSetPackagesMap.Add( productCode, new List< MicrosoftInstallerSetUpdatePackage >{ package } );
                    }
                    else if (productVersion > productVersionMap[ productCode ])
                    {
                        productVersionMap[ productCode ] = productVersion;
                        // A strictly higher version discards the packages collected for lower
                        // ones. An equal version appends below, and a lower one is ignored.
                        productCodeToPatchSetPackagesMap[ productCode ].Clear();
                        productCodeToPatchSetPackagesMap[ productCode ].Add( package );
                    }
                    else if (productVersion == productVersionMap[ productCode ])
                    {
                        productCodeToPatchSetPackagesMap[ productCode ].Add( package );
                    }
                }
            }

            // Determine the available installed Microsoft products.
            List< string > availableProductCodes = new List<string>();
            // Products already covered by applicable patches in this call are skipped without
            // querying MSI.
            foreach (string productCode in productVersionMap.Keys)
            {
                // If the MSI was not already patched, then check if it is installed on the system.
                if (! mPatchedProductCodes.Contains( productCode ))
                {
                    try
                    {
                        string versionString = MsiHelper.GetProductVersion( productCode );

                        // If it is not installed on the system, consider the product available.
                        if (versionString.Length == 0)
                        {
                            // A product that is not installed counts as available, so its
                            // installer set applies.
                            availableProductCodes.Add( productCode );
                        }
                        else
                        {
                            // If an update applicable to a product includes a version greater than the installed version, consider the product available.
                            if (new Version( versionString ) < productVersionMap[ productCode ])
                            {
                                // A product installed at or above the highest offered version is
                                // left out.
                                availableProductCodes.Add( productCode );
                            }
                        }
                    }
                    catch(Exception x)
                    {
                        sLogger.Error( "Failed to determine if installer '" + productCode + "' is installed. Assuming it is applicable.", x );
                        // When the check throws, the product is treated as available rather than
                        // dropped.
                        availableProductCodes.Add( productCode );
                    }
                }
            }

            // Determine sequence.
            Collection< MicrosoftInstallerSetUpdatePackage > applicablePackages = new Collection<MicrosoftInstallerSetUpdatePackage>();
            foreach (string productCode in availableProductCodes)
            {
                bool foundAny = false;
                List< MicrosoftInstallerSetUpdatePackage > microsoftInstallerSetUpdatePackages = productCodeToPatchSetPackagesMap[ productCode ];
                // The last package is the latest-published one offering the highest version.
                MicrosoftInstallerSetUpdatePackage package = microsoftInstallerSetUpdatePackages[ microsoftInstallerSetUpdatePackages.Count - 1 ];

                foreach (MsiInfo msiInfo in package.Products)
                {
                    // Flags only the MsiInfo matching both the code and the highest version, so
                    // other products in the same package keep their flags.
                    if (msiInfo.ProductCode == productCode && new Version( msiInfo.ProductVersion ) == productVersionMap[ productCode ])
                    {
                        msiInfo.IsApplicable = true;
                        foundAny = true;
                        break;
                    }
                }

                if (! foundAny)
                {
                    sLogger.Error( "Unable to find an applicable MSI in the package." );
                }

                // Accumulate only applicable packages.
                package.UseApplicableContentOnly = true;
                // A package chosen for several products is added once, at its first position.
                if (!applicablePackages.Contains( package ))
                {
                    applicablePackages.Add( package );
                }
            }
            return applicablePackages;
        }
        /// <summary>
        /// Selection sort ascending by publish date. Each minimum is moved with RemoveAt and Insert
        /// instead of a swap, and the strict less-than keeps the first of equal dates, so equal
        /// dates keep their input order. Example: [Mar, Jan, Feb] becomes [Jan, Mar, Feb] and then
        /// [Jan, Feb, Mar].
        /// </summary>
        private static Collection<T> SortUpdatePackages<T>(ReadOnlyCollection< T > packages) where T : UpdatePackage
        {
            // Selection minimum sort, sorted by publish date (TC 2073898 [p2]).

            Collection< T > sortedPackages = ConvertToCollection(packages);
            for (int i = 0; i < sortedPackages.Count - 1; i++)
            {
                int minIndex = i;
                DateTime minValue = sortedPackages[ i ].GetPublishDateTime();
                for (int j = i + 1; j < sortedPackages.Count; j++)
                {
                    DateTime candidateValue = sortedPackages[ j ].GetPublishDateTime();
                    if (candidateValue.CompareTo( minValue ) < 0)
                    {
                        minIndex = j;
                        minValue = candidateValue;
                    }
                }

                if (minIndex != i)
                {
                    T minItem = sortedPackages[ minIndex ];
                    sortedPackages.RemoveAt( minIndex );
                    sortedPackages.Insert( i, minItem );
                }
            }
            return sortedPackages;
        }

        /// <summary>
        /// Builds a new Collection holding the same elements, so reordering it leaves the read-only
        /// input untouched.
        /// </summary>
        private static Collection<T> ConvertToCollection<T>(ReadOnlyCollection< T > c)
        {
            Collection< T > toReturn = new Collection<T>();
            foreach (T t in c)
            {
                toReturn.Add( t );
            }
            return toReturn;
        }
        #endregion Private/Protected/Internal Methods

        #region Members
        /// <summary>
        /// Activity code under which missing-bridge messages are recorded and looked up for the
        /// 24-hour throttle.
        /// </summary>
        private const int FailedToDetermineLeapFrogBridgeActivityCode = 58734;
        /// <summary>
        /// Instance state filled by the patch-set step and read by the installer-set step during a
        /// single DetermineUpdatePackageSequence call.
        /// </summary>
        private List< string > mPatchedProductCodes = new List<string>();
        #endregion Members
    }
}
