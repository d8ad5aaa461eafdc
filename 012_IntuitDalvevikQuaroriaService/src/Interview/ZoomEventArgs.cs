using System;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// This class allows access of the event arguments for a zoom event
    /// </summary>
    public class ZoomEventArgs : EventArgs
    {
        /// <summary>
        /// Zoom type requested
        /// </summary>
        public static readonly ZoomType In = ZoomType.In;

        /// <summary>
        /// Zoom type requested
        /// </summary>
        public static readonly ZoomType Out = ZoomType.Out;

        /// <summary>
        /// Zoom type requested
        /// </summary>
        public static readonly ZoomType Reset = ZoomType.Reset;

        /// <summary>
        /// Zoom type requested
        /// </summary>
        public static readonly ZoomType Specific = ZoomType.Specific;

        /// <summary>
        /// Amount of the zoom if specific
        /// </summary>
        private string myAmount;

        /// <summary>
        /// Type of the zoom event.
        /// </summary>
        private ZoomType myType;

        /// <summary>
        /// Constructor for zoom that sets all defaults and type
        /// </summary>
        /// <param name="type">the type of the zoom -- Ex: ZoomType.In</param>
        public ZoomEventArgs(ZoomType type)
        {
            // Only the type is set here, so SpecificAmount stays null until a caller assigns it,
            // even for ZoomType.Specific.
            ZoomIndicator = type;
        }

        /// <summary>
        /// Provides an accessor/mutator for the zoom amount if a specific  amount is indicated
        /// </summary>
        public string SpecificAmount
        {
            // The amount is kept as text and is not parsed or range checked in this class.
            get { return myAmount; }
            set { myAmount = value; }
        }

        /// <summary>
        /// Provides accessor/mutator for the indicators/type within the class
        /// </summary>
        public ZoomType ZoomIndicator
        {
            // The type can be changed after construction, so handlers should read it at the time
            // the event is handled.
            get { return myType; }
            set { myType = value; }
        }
    }
}
