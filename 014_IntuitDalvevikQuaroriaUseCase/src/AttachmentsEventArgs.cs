namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;

    /// <summary>
    /// Attachments event arguments.
    /// </summary>
    public class AttachmentsEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the AttachmentsEventArgs class.
        /// </summary>
        public AttachmentsEventArgs(bool isVisible)
        {
            // There is no parameterless constructor, so every instance states visibility
            // explicitly. The setter still allows changing it later.
            this.IsVisible = isVisible;
        }
     
        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="Intuit.Dalvevik.Quaroria.UseCase.AttachmentsEventArgs"/> should attachments
        /// be visible.
        /// </summary>
        public bool IsVisible { get; set; }
    }
}
