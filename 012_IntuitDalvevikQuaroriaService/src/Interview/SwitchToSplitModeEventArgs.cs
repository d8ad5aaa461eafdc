using System;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// Showing/hiding sections of interview screen management based on user preferences.
    /// </summary>
    public class SwitchToSplitModeEventArgs : EventArgs
    {
        /// <summary>
        /// Member created by the constructor.
        /// </summary>
        /// <param name="automaticMode">determines how the user works with the product: automatic or manual</param>
        public SwitchToSplitModeEventArgs(bool automaticMode)
        {
            // True asks for automatic mode and false asks for manual mode; no other state is
            // carried.
            AutomaticMode = automaticMode;
        }

        /// <summary>
        /// Flag that specifies whether the product should switch to automatic or manual mode.
        /// </summary>
        public bool AutomaticMode { get; set; }
    }
}
