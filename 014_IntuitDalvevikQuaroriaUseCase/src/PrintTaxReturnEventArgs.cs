namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;

    /// <summary>
    /// PrintTaxReturns event arguments.
    /// </summary>
    public class PrintTaxReturnEventArgs : EventArgs
    {
        /// <summary>
        /// Modes that the PrintTaxReturns dialog should default to if it is selectable
        /// </summary>
        public enum DefaultPrintMode
        {
            /// <summary>
            /// Everything (N/A)
            /// </summary>
            Everything,

            /// <summary>
            /// ForFile (or N/A)
            /// </summary>
            ForFile,

            /// <summary>
            /// Form
            /// </summary>
            Form
        }
    }
}
