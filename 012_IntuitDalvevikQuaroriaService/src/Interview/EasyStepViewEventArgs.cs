using System;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// Interview events for loading a view dynamically
    /// </summary>
    public class EasyStepViewEventArgs : EventArgs
    {
        /// <summary>
        /// Just the base file name, no extension and no path
        /// </summary>
        public String ViewFile { get; set; }
    }
}
