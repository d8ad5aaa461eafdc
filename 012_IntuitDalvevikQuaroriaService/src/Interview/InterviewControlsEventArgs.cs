using System;
using Intuit.Dalvevik.Quaroria.Service.Interview.Screens;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// Used for passing common controls
    /// </summary>
    public class InterviewControlsEventArgs : EventArgs
    {
        /// <summary>
        /// All screens parsed from screens xml
        /// </summary>
        public Screens.Screens InterviewScreens { get; set; }
    }
}
