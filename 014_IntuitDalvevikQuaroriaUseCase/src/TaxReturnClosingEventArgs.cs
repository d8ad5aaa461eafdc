namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;

    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

    /// <summary>
    /// Tax return closing event arguments.
    /// </summary>
    public class TaxReturnClosingEventArgs : EventArgs
    {
        /// <summary>
        /// Defines the TaxReturnProject.
        /// </summary>
        private TaxReturnProject myTaxReturn;
       
        /// <summary>
        /// Gets or sets the TaxReturnProject.
        /// </summary>
        public TaxReturnProject TaxReturn
        {
            // Null until assigned. With only the parameterless constructor, callers fill this and
            // CloseWithoutPromptingForSave (default false) afterwards.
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
        /// Gets or sets the CloseWithoutPromptingForSave.
        /// </summary>
        public bool CloseWithoutPromptingForSave { get; set; }

        /// <summary>
        /// Initializes a new instance of the TaxReturnClosingEventArgs class.
        /// </summary>
        public TaxReturnClosingEventArgs()
        { 
        }
    }
}
