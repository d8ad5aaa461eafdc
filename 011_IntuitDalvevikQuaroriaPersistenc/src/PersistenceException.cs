using System;

namespace Intuit.Dalvevik.Quaroria.Persistence
{
    /// <summary>
    /// A container operation failed; the code tells which way.
    /// </summary>
    public class PersistenceException : Exception
    {
        public PersistenceException(ContainerErrorCodes errorCode, string message = null, Exception innerException = null)
            : base(message ?? errorCode.ToString(), innerException)
        {
            this.ContainerExceptionErrorCode = errorCode;
        }

        public ContainerErrorCodes ContainerExceptionErrorCode { get; private set; }
    }

    /// <summary>
    /// A document could not be decrypted (a wrong key or a damaged document).
    /// </summary>
    public class EncryptionProviderException : PersistenceException
    {
        public EncryptionProviderException(string message, Exception innerException)
            : base(ContainerErrorCodes.DecryptionError, message, innerException)
        {
        }
    }
}
