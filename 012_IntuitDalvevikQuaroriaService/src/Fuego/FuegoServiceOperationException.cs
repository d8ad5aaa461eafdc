using System;

namespace Intuit.Dalvevik.Quaroria.Service.Fuego
{
    /// <summary>
    /// A failure of an internal service (embedded web, in-product help, ...), with its code.
    /// </summary>
    public class FuegoServiceOperationException : Exception
    {
        public FuegoServiceOperationException(FuegoServiceOperationExceptionCodes code, string message, Exception innerException = null)
            : base(message, innerException)
        {
            this.Code = code;
        }

        public FuegoServiceOperationExceptionCodes Code { get; private set; }
    }
}
