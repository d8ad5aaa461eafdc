using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Quaroria.Kernel.Config;
using Intuit.Dalvevik.Quaroria.Service.Delivery;
using Intuit.Dalvevik.Quaroria.Service.Entitlement;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Intuit.Dalvevik.Quaroria.UseCase.Startup
{

    /// <summary>
    /// Helpers for developer form-set selection. Business editions look for the bpm forms path, and
    /// all other editions look for the ttx path.
    /// </summary>
    public static class TaxDevTools
    {
        public const string ttxFormSubdirectoryPath = @"forms\win\per\ttx";
        public const string bizFormSubdirectoryPath = @"forms\win\per\bpm";

        /// <summary>
        /// Gets all potential subdirectories with a main subdirectory so that we
        /// can iterate through them looking for viable subdirectories that
        /// may contain forms.
        /// </summary>
        /// <param name="basePath">The path to be scanned for potential formset Directories</param>
        /// <returns>Fully qualified paths of all directories found that contain forms subdirectories</returns>
        public static List<string> findFormsetsInDir(string basePath)
        {
            // main is scanned first, then every other subdirectory except ttwin. For example, a
            // base with main, ttwin and y2 yields the forms found under main, then those under y2.
            try
            {
                var dirInfo = new DirectoryInfo(basePath);

                var mainFolder = Path.Combine(basePath, "main");
                var dirInfoList = new List<DirectoryInfo>();

                var mainFolderInfo = new DirectoryInfo(mainFolder);
                if (mainFolderInfo.Exists)
                {
                    dirInfoList.Add(mainFolderInfo);
                }

                var subdirs = removeGivenDirectoryFromList(dirInfo.GetDirectories(), "main");
                subdirs = removeGivenDirectoryFromList(subdirs, "ttwin");
                dirInfoList.AddRange(subdirs);

                return dirInfoList.Select(recursiveScanForForms)
                    .SelectMany(x => x).ToList();
            }
            catch (IOException)
            {
                // If the directory can't be found this isn't a problem here.  Return
                // empty and see what the other paths come up with.
                return new List<string>();
            }
        }

        /// <summary>
        /// Retrieve the first three parts of the product version in string form to provide
        /// an engine compatibility level when listing options in the form selection
        /// dialog.
        /// </summary>
        /// <returns>Engine Compatibilty level</returns>
        public static string GetEngineCompatibilityString()
        {
            var tpsVersionString = Ioc.TryResolve<IDeliveryService>().TpsVersionString;
            return string.Join(".", tpsVersionString.Split('.').Take(3));
        }

        /// <summary>
        /// Test if TaxDev capability has been enabled in the product attributes
        /// </summary>
        /// <returns>True if Attributes.TaxDev is true</returns>
        public static bool IsTaxDevMode()
        {
            return ConfigManager.GetBoolean(ConfigConst.ProductAttributes, StartupConst.TaxDevEnabledKey, false);
        }

        public static bool FormsetSelectionEnabled
        {
            get
            {
                // Defaults to true when the preference was never written, so in developer mode the
                // dialog appears until it is turned off.
                return ConfigManager.GetBoolean(ConfigConst.WntaPreferences,
                        StartupConst.TaxDevFormsetSelectionEnabled,
                        true);
            }

            set
            {
                ConfigManager.SetBoolean(ConfigConst.WntaPreferences,
                        StartupConst.TaxDevFormsetSelectionEnabled,
                        value);
            }
        }

        public static bool IsBizProduct
        {
            get
            {
                // Resolved on every access, so the entitlement service must be registered. It is
                // checked twice for each directory scanned.
                return Ioc.Resolve<IEntitlementService>().EntitledEdition == VariantConst.EditionNames.SmallBusiness;
            }
        }

        private static List<string> recursiveScanForForms(DirectoryInfo dirInfo)
        {
            var retList = new List<string>();

            // That folder or this folder doesn't exist, or isn't a viable option to
            // contain forms.  Just return the empty list.
            if (!dirInfo.Exists
                || !dirInfo.EnumerateFileSystemInfos().Any())
            {
                return retList;
            }

            // A directory can report its own forms path and also those found deeper. Folders named
            // forms are never descended into.
            var dirFullName = dirInfo.FullName;

            if (!IsBizProduct && ContainsFormsDir(dirFullName, ttxFormSubdirectoryPath))
            {
                retList.Add(Path.Combine(dirInfo.FullName, ttxFormSubdirectoryPath));
            }

            if (IsBizProduct && ContainsFormsDir(dirFullName, bizFormSubdirectoryPath))
            {
                retList.Add(Path.Combine(dirInfo.FullName, bizFormSubdirectoryPath));
            }


            var subdirs = removeGivenDirectoryFromList(dirInfo.GetDirectories(), "forms");

            retList.AddRange(subdirs.Select(recursiveScanForForms).SelectMany(x => x));

            return retList;
        }

        private static DirectoryInfo[] removeGivenDirectoryFromList(DirectoryInfo[] dirList, string dirToRemove)
        {
            // The name comparison ignores case, so Main or FORMS is removed too.
            return dirList.Where(item => !item.Name.Equals(dirToRemove, System.StringComparison.InvariantCultureIgnoreCase)).ToArray();
        }

        private static bool ContainsFormsDir(string dirPath, string formSubdirectoryPath)
        {
            var subdirectoryName = Path.Combine(dirPath, formSubdirectoryPath);
            // An empty forms folder does not count.
            return Directory.Exists(subdirectoryName)
                    && Directory.EnumerateFileSystemEntries(subdirectoryName).Any();
        }
    }
}
