/*
 * Installer exception for a bad signature on a named file; the name is formatted into the message
 * and also kept in FileName.
 */
using System;
using System.Runtime.Serialization;
using Intuit.Tax.Installers.Setup;

namespace Intuit.Jalrato.Esd.Core.Portable.Exceptions
{
    [Serializable()]
    public class InvalidSignatureException : InstallerException
    {
        private static string mMessageFormat = "The signature associated with {0} is invalid.";

        public InvalidSignatureException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public InvalidSignatureException(string fileName)
            : base(string.Format(mMessageFormat, fileName))
        {
            // Kept separately so handlers can read the file without parsing the message; for
            // example "a.msi" gives "The signature associated with a.msi is invalid."
            FileName = fileName;
        }

        public string FileName { get; private set; }
    }
}
