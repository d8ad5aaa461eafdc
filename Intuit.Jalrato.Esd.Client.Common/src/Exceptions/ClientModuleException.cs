using System;

namespace Intuit.Jalrato.Esd.Client.Common.Exceptions
{
    /// <summary>
    /// The base of the errors that the client's own modules raise.
    /// </summary>
    [Serializable]
    public class ClientModuleException : Exception
    {
        public ClientModuleException(string message)
            : base(message)
        {
        }

        public ClientModuleException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
