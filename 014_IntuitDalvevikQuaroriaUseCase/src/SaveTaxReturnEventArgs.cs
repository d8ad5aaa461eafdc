namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
    using Intuit.Dalvevik.Quaroria.Service.TaxPersistence;

    /// <summary>
    /// Save tax return event arguments.
    /// </summary>
    public class SaveTaxReturnEventArgs : EventArgs
    {
        /// <summary>
        /// Defines if the Save As Dialog will be shown.
        /// </summary>
        private bool mySaveAs;

        /// <summary>
        /// Defines the tax return.
        /// </summary>
        private TaxReturnProject myTaxReturn;

        /// <summary>
        /// Starts false. There is no constructor, so every value in this class is set by property
        /// assignment after construction.
        /// </summary>
        private bool isTaxMLReturn;

        /// <summary>
        /// Gets or sets a value indicating if the Save As Dialog will be shown.
        /// </summary>
        public bool SaveAs
        {
            get
            {
                return mySaveAs;
            }

            set
            {
                mySaveAs = value;
            }
        }

        /// <summary>
        /// Gets or sets the tax return.
        /// </summary>
        /// <value>The tax return.</value>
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
        /// Null means no format was given. Readers must check HasValue first, because reading Value
        /// on a null nullable throws.
        /// </summary>
        public TaxFileFormat? FileFormat { get; set; }

        /// <summary>
        /// Null until assigned.
        /// </summary>
        public string TargetFileName { get; set; }
    }
}
