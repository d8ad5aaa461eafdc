namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;

    /// <summary>
    /// Switch Active mode event arguments.
    /// </summary>
    public class SwitchActiveModeEventArgs : EventArgs
    {
        /// <summary>
        /// Defines the new mode.
        /// </summary>
        private Mode myNewMode;

        /// <summary>
        /// Modes
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// Forms
            /// </summary>
            Forms,

            /// <summary>
            /// Interview
            /// </summary>
            Interview,

            /// <summary>
            /// Split
            /// </summary>
            Split,

            /// <summary>
            /// Tax Return Manager
            /// </summary>
            TRM,

            /// <summary>
            /// None
            /// </summary>
            None
        }

        /// <summary>
        /// Initializes a new instance of the SwitchActiveModeEventArgs class.
        /// </summary>
        /// <param name="newMode">New mode.</param>
        public SwitchActiveModeEventArgs(Mode newMode)
        {
            this.myNewMode = newMode;
            // Defaults the interview mode to Normal when the caller gives none.
            this.InterviewTaxReturnMode = TaxReturnMode.Normal;
        }

        /// <summary>
        /// Initializes a new instance of the SwitchActiveModeEventArgs class.
        /// </summary>
        /// <param name="newMode">New mode.</param>
        /// <param name="startupInterviewMode">Startup interview mode.</param>
        public SwitchActiveModeEventArgs(Mode newMode, TaxReturnMode startupInterviewMode)
        {
            this.myNewMode = newMode;
            this.InterviewTaxReturnMode = startupInterviewMode;
        }

        /// <summary>
        /// Gets the new mode.
        /// </summary>
        /// <value>The new mode.</value>
        public Mode NewMode
        {
            // Fixed at construction, while InterviewTaxReturnMode stays settable. This is the
            // nested Mode enum, not DisplayTaxReturnMode, and their numbers differ (Forms is 0
            // here and 3 there), so convert by name, never by casting.
            get
            {
                return myNewMode;
            }
        }

        /// <summary>
        /// Gets or sets the TaxReturnMode.
        /// </summary>
        public TaxReturnMode InterviewTaxReturnMode { get; set; }
    }
}
