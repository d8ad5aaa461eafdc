/*
 * Parses a patch's applicability XML in the constructor and keeps its patch code, target product
 * code and updated version, along with the file name, size and signature. The constructor throws
 * InvalidMsiPatchXmlException when the text is malformed, the root is not MsiPatch, or there is no
 * TargetProductCode, so every instance has a non-null ProductCode. The static helpers narrow a
 * package's file list to the applicable patches; MsiInfo uses Narrow for products as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;

namespace Intuit.Jalrato.Esd.Core.Specific.Installation
{
    /// <summary>
    /// A patch file (.msp) and what its patch XML (MsiExtractPatchXMLData's MsiPatch document)
    /// says: its patch code, the product it targets and the version it brings that product to.
    /// </summary>
    public class MsiPatchMetaInfo
    {
        /// <summary>
        /// Each element in the XPath queries below must be in this namespace; it is bound to the
        /// prefix p.
        /// </summary>
        private const string PatchNamespace = "http://www.microsoft.com/msi/patch_applicability.xsd";

        /// <summary>
        /// Overload without a signature; Signature stays null.
        /// </summary>
        public MsiPatchMetaInfo(string xml, string fileName, long fileSize)
            : this(xml, fileName, fileSize, null)
        {
        }

        public MsiPatchMetaInfo(string xml, string fileName, long fileSize, SignatureData signature)
        {
            Xml = xml;
            FileName = fileName;
            FileSize = fileSize;
            Signature = signature;

            XmlDocument document = new XmlDocument();
            try
            {
                document.LoadXml(xml);
            }
            catch (XmlException)
            {
                // Malformed text is rethrown as InvalidMsiPatchXmlException, which carries the
                // XML.
                throw new InvalidMsiPatchXmlException(xml);
            }
            XmlNamespaceManager names = new XmlNamespaceManager(document.NameTable);
            names.AddNamespace("p", PatchNamespace);
            XmlNode productCode = document.SelectSingleNode("/p:MsiPatch/p:TargetProduct/p:TargetProductCode", names);
            // The instance is rejected when the root is not named MsiPatch or when
            // p:MsiPatch/p:TargetProduct/p:TargetProductCode is missing.
            if (document.DocumentElement.LocalName != "MsiPatch" || productCode == null)
            {
                throw new InvalidMsiPatchXmlException(xml);
            }
            // XmlElement.GetAttribute returns empty text, not null, when PatchGUID is absent.
            PatchCode = document.DocumentElement.GetAttribute("PatchGUID");
            // SelectSingleNode keeps only the first TargetProduct's code, trimmed of surrounding
            // whitespace.
            ProductCode = productCode.InnerText.Trim();
            XmlNode updatedVersion = document.SelectSingleNode("/p:MsiPatch/p:TargetProduct/p:UpdatedVersion", names);
            if (updatedVersion != null)
            {
                // For example, "12.0.5" gives 12.0.5; text that is not a version makes the Version
                // constructor throw, not InvalidMsiPatchXmlException.
                UpdatedVersion = new Version(updatedVersion.InnerText.Trim());
            }
        }

        public string Xml { get; private set; }
        public string FileName { get; private set; }
        public long FileSize { get; private set; }
        public SignatureData Signature { get; private set; }
        public string PatchCode { get; private set; }
        public string ProductCode { get; private set; }

        /// <summary>
        /// The product version after this patch; null when the XML does not say.
        /// </summary>
        public Version UpdatedVersion { get; private set; }

        /// <summary>
        /// Set by callers; GetApplicableContentData keeps only the patches where it is true.
        /// </summary>
        public bool IsApplicable { get; set; }

        /// <summary>
        /// The content narrowed to the files of the applicable patches.
        /// </summary>
        public static FileContentData GetApplicableContentData(List<MsiPatchMetaInfo> patches, FileContentData content)
        {
            // The set ignores case, so a LocalPath that differs from a patch file name only in
            // case still matches.
            var files = new HashSet<string>(patches.Where(p => p.IsApplicable).Select(p => p.FileName), StringComparer.OrdinalIgnoreCase);
            return Narrow(content, files);
        }

        internal static FileContentData Narrow(FileContentData content, HashSet<string> files)
        {
            // Returns a new FileContentData and leaves the input unchanged; matching references
            // keep their order and are the same objects, not copies. It throws when content or its
            // FileReferences is null.
            return new FileContentData
            {
                ContentNetworkBaseUri = content.ContentNetworkBaseUri,
                FileReferences = content.FileReferences.Where(f => files.Contains(f.LocalPath)).ToArray()
            };
        }
    }
}
