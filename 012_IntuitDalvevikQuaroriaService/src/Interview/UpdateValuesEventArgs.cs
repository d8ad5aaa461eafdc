using System;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// Arguments passed when values have been updated
    /// </summary>
    public class UpdateValuesEventArgs : EventArgs
    {
        /// <summary>
        /// The form whose values changed
        /// </summary>
        public string ChangedForm { get; set; }
    }
}
