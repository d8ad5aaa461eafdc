/*
 * Installer exception for patch XML that could not be used, with the whole XML text embedded in
 * its message.
 */
using System;
using System.Runtime.Serialization;
using Intuit.Tax.Installers.Setup;

namespace Intuit.Jalrato.Esd.Core.Specific.Installation
{
    [Serializable()]
    public class InvalidMsiPatchXmlException : InstallerException
    {
        private static string mFormat = "The xml is invalid: {0}";

        public InvalidMsiPatchXmlException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// No length limit is applied, so a large document makes an equally large message.
        /// </summary>
        public InvalidMsiPatchXmlException(string xml)
            : base(string.Format(mFormat, xml))
        {
        }
    }
}
