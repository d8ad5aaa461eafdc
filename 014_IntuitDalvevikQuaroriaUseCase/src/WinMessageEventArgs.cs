namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;

    /// <summary>
    /// Windows message type arguments.
    /// </summary>
    public class WinMessageEventArgs : EventArgs
    {
        /// <summary>
        /// Defines the lParam.
        /// </summary>
        private IntPtr myLParam;

        /// <summary>
        /// Defines the wParam.
        /// </summary>
        private IntPtr myWParam;

        /// <summary>
        /// Initializes a new instance of the WinMessageEventArgs class.
        /// </summary>
        /// <param name="lParam">LParam.</param>
        /// <param name="wParam">WParam.</param>
        public WinMessageEventArgs(IntPtr lParam, IntPtr wParam)
        {
            // The parameter order is lParam then wParam. This is the reverse of a window
            // procedure's wParam, lParam order, so positional callers must pass them this way.
            this.LParam = lParam;
            this.WParam = wParam;
        }

        /// <summary>
        /// Gets or sets the lParam.
        /// </summary>
        public IntPtr LParam
        {
            get
            {
                return myLParam;
            }

            set
            {
                myLParam = value;
            }
        }

        /// <summary>
        /// Gets or sets the wParam.
        /// </summary>
        public IntPtr WParam
        {
            get
            {
                return myWParam;
            }

            set
            {
                myWParam = value;
            }
        }
    }
}
