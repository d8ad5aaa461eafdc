using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;

namespace Intuit.Jalrato.Esd.Core.Specific.Installation
{
    /// <summary>
    /// An installer package (.msi) of a product version, with the patches installed along with it.
    /// </summary>
    public class MsiInfo
    {
        public MsiInfo(string fileName, string productCode, string productVersion, long fileSize, SignatureData signature)
        {
            FileName = fileName;
            ProductCode = productCode;
            ProductVersion = productVersion;
            FileSize = fileSize;
            Signature = signature;
            Patches = new List<MsiPatchMetaInfo>();
        }

        public string FileName { get; private set; }
        public string ProductCode { get; private set; }
        public string ProductVersion { get; private set; }
        public long FileSize { get; private set; }
        public SignatureData Signature { get; private set; }
        public string InstallCommandLineArgs { get; set; }

        /// <summary>
        /// Used instead of InstallCommandLineArgs when the product is installed already.
        /// </summary>
        public string ReinstallCommandLineArgs { get; set; }

        public List<MsiPatchMetaInfo> Patches { get; set; }
        public bool IsApplicable { get; set; }

        /// <summary>
        /// The package and its patches.
        /// </summary>
        public long TotalSize
        {
            get { return FileSize + Patches.Sum(p => p.FileSize); }
        }

        /// <summary>
        /// The content narrowed to the files of the applicable products and their patches.
        /// </summary>
        public static FileContentData GetApplicableContentData(List<MsiInfo> products, FileContentData content)
        {
            var files = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (MsiInfo product in products.Where(p => p.IsApplicable))
            {
                files.Add(product.FileName);
                files.UnionWith(product.Patches.Select(p => p.FileName));
            }
            return MsiPatchMetaInfo.Narrow(content, files);
        }
    }
}
