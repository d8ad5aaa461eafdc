using System;

using Intuit.Dalvevik.Quaroria.Service.Forms;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// The arguments that are needed while passing text value from core.
    /// Not all the arguments need to be filled in.
    /// </summary>
    public class TextValueEventArgs : EventArgs
    {
        /// <summary>
        /// The control ID that is being modified
        /// </summary>
        public int ControlId { get; set; }

        /// <summary>
        /// The new value to be used as the edit value
        /// </summary>
        public string EditValue { get; set; }

        /// <summary>
        /// A flag if the edit value should be set during this round trip
        /// </summary>
        public bool UpdateValue { get; set; }
    }
}
