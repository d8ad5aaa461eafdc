namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;

    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

    /// <summary>
    /// Tax return closed event arguments.
    /// </summary>
    public class TaxReturnClosedEventArgs : EventArgs
    {
        /// <summary>
        /// Defines the TaxReturnProject.
        /// </summary>
        private TaxReturnProject myTaxReturn;

        /// <summary>
        /// Defines a flag indicating if this is the end of an obligated app session.
        /// </summary>
        private bool exitingApplication;

        /// <summary>
        /// Only the parameterless constructor assigns this, and it assigns false. Every constructor
        /// therefore leaves it false until the setter is used.
        /// </summary>
        private bool isTaxMLReturn;

        /// <summary>
        /// Gets or sets the TaxReturnProject.
        /// </summary>
        public TaxReturnProject TaxReturn
        {
            get
            {
                return myTaxReturn;
            }

            set
            {
                myTaxReturn = value;
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating if this is the end of an obligated app session.
        /// </summary>
        public bool IsExitingApplication
        {
            get
            {
                return exitingApplication;
            }

            set
            {
                exitingApplication = value;
            }
        }

        public bool IsTaxMLReturn
        {
            get
            {
                return isTaxMLReturn;
            }

            set
            {
                isTaxMLReturn = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the TaxReturnClosedEventArgs class.
        /// </summary>
        public TaxReturnClosedEventArgs()
        {
            // Empty Tax Return is NOT TaxML return
            this.IsTaxMLReturn = false;
        }

        /// <summary>
        /// Initializes a new instance of the TaxReturnClosedEventArgs class.
        /// </summary>
        /// <param name="taxReturn">The TaxReturnProject.</param>
        public TaxReturnClosedEventArgs(TaxReturnProject taxReturn)
        {
            // IsExitingApplication stays false here.
            this.TaxReturn = taxReturn;
        }

        /// <summary>
        /// Initializes a new instance of the TaxReturnClosedEventArgs class.
        /// </summary>
        /// <param name="isExiting">The flag indicating end of an obligated app session.</param>
        public TaxReturnClosedEventArgs(bool isExiting)
        {
            // TaxReturn stays null here, so an event built this way carries no project.
            this.IsExitingApplication = isExiting;
        }

        /// <summary>
        /// Initializes a new instance of the TaxReturnClosedEventArgs class.
        /// </summary>
        /// <param name="taxReturn">The TaxReturnProject.</param>
        /// <param name="isExiting">The flag indicating if this is the end of an obligated app session.</param>
        public TaxReturnClosedEventArgs(TaxReturnProject taxReturn, bool isExiting)
        {
            // Sets both values; IsTaxMLReturn still stays false.
            this.TaxReturn = taxReturn;
            this.IsExitingApplication = isExiting;
        }
    }
}
