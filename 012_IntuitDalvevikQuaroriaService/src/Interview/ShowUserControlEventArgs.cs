using System;
using System.Windows.Forms;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// Used for dynamically showing windows forms controls
    /// </summary>
    public class ShowUserControlEventArgs : EventArgs
    {
        /// <summary>
        /// User Control instance
        /// </summary>
        public UserControl InterviewUserControl { get; set; }

        /// <summary>
        /// The Assembly name in which the control resides.
        /// </summary>
        public string AssemblyName { get; set; }

        /// <summary>
        /// The determination here is that the AssemblyName and ControlName are used to find the control,
        /// or the InterviewUserControl is used to show the control.  Both of these should not be used, but
        /// either is sufficient.
        /// </summary>
        public string ControlName { get; set; }
    }
}
