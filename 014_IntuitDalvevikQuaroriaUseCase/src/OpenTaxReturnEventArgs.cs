namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;

    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

    /// <summary>
    /// Open tax return event arguments.
    /// </summary>
    public class OpenTaxReturnEventArgs : EventArgs
    {
        /// <summary>
        /// Work Return - Normal, Extend, Amend
        /// </summary>
        private TaxReturnMode myMode;

        /// <summary>
        /// Recover context if we are in recovery mode.
        /// Only set in the case where we are recovering.
        /// </summary>
        private RecoveredTaxReturnProjectContext myRecoveryContext;

        /// <summary>
        /// Defines the file name.
        /// </summary>
        private string myFileName = string.Empty;

        /// <summary>
        /// No constructor sets this. It stays false until assigned, and nothing here ties it to
        /// TaxMLData.
        /// </summary>
        private bool isTaxMLReturn;

        /// <summary>
        /// Initializes a new instance of the OpenTaxReturnEventArgs class.
        /// </summary>
        public OpenTaxReturnEventArgs()
        {
        }

        /// <summary>
        /// Initializes a new instance of the OpenTaxReturnEventArgs class.
        /// </summary>
        /// <param name="fileName">File name.</param>
        public OpenTaxReturnEventArgs(string fileName)
        {
            // A null argument overwrites the empty-string default.
            this.FileName = fileName;
        }

        /// <summary>
        /// Initializes a new instance of the OpenTaxReturnEventArgs class.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="mode">Type of Return, Normal, Extend, or Amend.</param>
        public OpenTaxReturnEventArgs(string fileName, TaxReturnMode mode)
        {
            this.FileName = fileName;
            this.Mode = mode;
        }

        /// <summary>
        /// Initializes a new instance of the OpenTaxReturnEventArgs class.
        /// </summary>
        /// <param name="recoverContext">Recovery Context</param>
        public OpenTaxReturnEventArgs(RecoveredTaxReturnProjectContext recoverContext)
        {
            // FileName keeps its empty-string default and Mode stays Normal. RecoverContext is
            // non-null only when this constructor or the setter supplies it.
            this.RecoverContext = recoverContext;
        }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        public string FileName
        {
            get
            {
                return myFileName;
            }

            set
            {
                myFileName = value;
            }
        }

        /// <summary>
        /// Gets or sets the return mode; Normal, Extend, or Amend
        /// </summary>
        public TaxReturnMode Mode
        {
            get
            {
                return myMode;
            }

            set
            {
                myMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the recovery context
        /// </summary>
        public RecoveredTaxReturnProjectContext RecoverContext
        {
            get
            {
                return myRecoveryContext;
            }

            set
            {
                myRecoveryContext = value;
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
        /// Null until assigned. No constructor sets it, and it is independent of IsTaxMLReturn.
        /// </summary>
        public string TaxMLData { get; set; }
    }
}
