/*
 * Installer exception for a file that could not be found, built from the file name alone.
 */
using System;
using System.Runtime.Serialization;
using Intuit.Tax.Installers.Setup;

namespace Intuit.Jalrato.Esd.Core.Portable.Exceptions
{
    [Serializable()]
    public class MissingFileException : InstallerException
    {
        private static string mMessageFormat = "{0} was not found.";

        public MissingFileException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The name exists only inside the message, for example "x.dll was not found."; no property
        /// keeps it.
        /// </summary>
        public MissingFileException(string fileName)
            : base(string.Format(mMessageFormat, fileName))
        {
        }
    }
}
