/*
 * Installer exception with the usual set of constructors, each forwarding to InstallerException;
 * the parameterless one supplies a fixed default message.
 */
using System;
using System.Runtime.Serialization;
using Intuit.Tax.Installers.Setup;

namespace Intuit.Jalrato.Esd.Core.Portable.Exceptions
{
    [Serializable]
    public class InternalException : InstallerException
    {
        public InternalException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public InternalException()
            : base("An internal ESD exception occurred")
        {
        }

        public InternalException(string message)
            : base(
                message)
        {
        }

        public InternalException(string message, Exception ex)
            : base(message, ex)
        {
        }

        /// <summary>
        /// Uses the inner exception's text as this exception's message, so a null ex throws
        /// NullReferenceException before the base constructor runs.
        /// </summary>
        public InternalException(Exception ex)
            : base(ex.Message, ex)
        {
        }
    }
}
