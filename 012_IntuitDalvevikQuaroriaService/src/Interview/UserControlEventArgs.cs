using System;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// Event arguments used for dynamically loading user controls
    /// </summary>
    public class UserControlEventArgs : EventArgs
    {
        /// <summary>
        /// Name of the assembly where to search for the user control
        /// </summary>
        public string AssemblyName { set; get; }

        /// <summary>
        /// Name of the user control to be found
        /// </summary>
        public string ControlName { set; get; }
    }
}
