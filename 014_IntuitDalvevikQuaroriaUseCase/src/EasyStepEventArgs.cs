namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;

    /// <summary>
    /// Easy step event args.
    /// </summary>
    public class EasyStepEventArgs : EventArgs
    {
        /// <summary>
        /// Defines the EpMap id.
        /// </summary>
        private string myEpMapId;

        /// <summary>
        /// Defines the EpMap point.
        /// </summary>
        private string myEpPoint;

        /// <summary>
        /// Initializes a new instance of the EasyStepEventArgs class.
        /// </summary>
        /// <param name="epMapId">Ep map id.</param>
        /// <param name="epPoint">Ep point.</param>
        public EasyStepEventArgs(string epMapId, string epPoint)
        {
            // Both values are stored as given with no check, so null or empty ids pass through.
            // The setters allow changing them after construction.
            this.myEpMapId = epMapId;
            this.myEpPoint = epPoint;
        }

        /// <summary>
        /// Gets or sets the EpMap id.
        /// </summary>
        public string EpMapId
        {
            get
            {
                return myEpMapId;
            }

            set
            {
                myEpMapId = value;
            }
        }

        /// <summary>
        /// Gets or sets the EpMap point.
        /// </summary>
        /// <value>The EpMap point.</value>
        public string EpPoint
        {
            get
            {
                return myEpPoint;
            }

            set
            {
                myEpPoint = value;
            }
        }
    }
}
