/*
 * An exception type derived from MsiException that adds no state of its own and hands every
 * constructor and serialization call straight to the base class.
 */
using System;
using Intuit.Jalrato.Esd.Core.Specific.Installation;

namespace Intuit.Tax.Installers.Setup
{
    [Serializable()]
    public class DeterminePatchSequenceException : MsiException
    {
        public DeterminePatchSequenceException() : base() { }

        /// <summary>
        /// Deserialization constructor, which lets the serializable type be rebuilt from the
        /// stream.
        /// </summary>
        public DeterminePatchSequenceException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
          : base(info, context) { }

        public DeterminePatchSequenceException(uint errorCode, string message, bool extractErrorDetails) : base(errorCode, message, extractErrorDetails) { }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
          // Only the base class's data is written.
          base.GetObjectData(info, context);
        }
    } 
}
