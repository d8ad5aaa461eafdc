using System;

namespace Intuit.Jalrato.Esd.Core.Portable.Exceptions
{
    /// <summary>
    /// Thrown by members that an ESD type declares but does not support.
    /// </summary>
    [Serializable]
    public class EsdNotImplementedException : InternalException
    {
        public EsdNotImplementedException()
            : base("This operation is not implemented")
        {
        }
    }
}
