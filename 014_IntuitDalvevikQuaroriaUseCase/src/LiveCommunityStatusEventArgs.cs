namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;

    /// <summary>
    /// Specifies the arguments passed into the live community event.
    /// </summary>
    public class LiveCommunityStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Defines whether the live community can open.
        /// </summary>
        private bool allowOpen;

        /// <summary>
        /// Gets or sets if the live community can open.
        /// </summary>
        public bool AllowOpen
        {
            get
            {
                return allowOpen;
            }

            set
            {
                allowOpen = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the LiveCommunityStatusEventArgs class.
        /// </summary>
        /// <param name="canOpen">Can the live community open.</param>
        public LiveCommunityStatusEventArgs(bool canOpen)
        {
            // Writes the field directly, with the same effect as the AllowOpen setter. There is no
            // parameterless constructor, so the flag is always stated.
            this.allowOpen = canOpen;
        }
    }
}
