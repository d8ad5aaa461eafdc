namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;

    /// <summary>
    /// Arguments passed into the Zoom Level changed event.
    /// </summary>
    public class ZoomLevelChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the new zoom level
        /// </summary>
        public double ZoomLevel { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ZoomLevelChangeEventArgs class.
        /// </summary>
        /// <param name="zoomLevel">The new zoom level.</param>
        public ZoomLevelChangeEventArgs(double zoomLevel)
        {
            // There is no range check, so zero, negative or NaN values pass through. The private
            // setter fixes the value after construction.
            this.ZoomLevel = zoomLevel;
        }
    }
}
