namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    using System;
    using System.Collections.Generic;
    using Intuit.Dalvevik.Quaroria.Service.TaxPersistence;

    /// <summary>Defines the ITaxReturnService interface.</summary>
    public interface ITaxReturnService
    {
        /// <summary>Gets the existing returns.</summary>
        /// <returns>Get existing returns.</returns>
        IList<ReturnInfo> GetExistingReturns();

        /// <summary>Gets the transferable returns.</summary>
        IList<ReturnInfo> TransferableReturns { get; }

        /// <summary>Gets the transferable business returns.</summary>
        IList<ReturnInfo> TransferableBizReturns { get; }

        /// <summary>Starts the scan for transferable returns.</summary>
        /// <param name="callBack">The call back.</param>
        void StartScanForTransferableReturns(Action<ReturnInfo> callBack);

        /// <summary>Ends the scan for transferable returns.</summary>
        void EndScanForTransferableReturns();

        /// <summary>Transfers the is does a cross year or same year transfer based on the return file name passed.</summary>
        /// <param name="fileName">A full path to the prior year tax return.</param>
        /// <returns>Returns true for success.</returns>
        bool TransferReturn(string fileName);

        /// <summary>Gets a value indicating whether this instance has cross year transfer.</summary>
        /// <value>True if this instance has cross year transfer, false otherwise.</value>
        bool HasFederalYearToYearTransfer { get; }

        /// <summary>Gets a value indicating whether this instance is unnamed tax file.</summary>
        /// <value>True if this instance is an unnamed tax file, false otherwise.</value>
        bool IsUnnamedTaxFile { get; }

        /// <summary>Gets the transfer report.</summary>
        /// <value>The transfer report.</value>
        TransferReportData TransferReport { get; }

        /// <summary>Gets the year to year comparison.</summary>
        /// <value>The year to year comparison.</value>
        YearToYearComparisonData YearToYearComparison { get; }

        /// <summary>Deletes the TaxReturn.</summary>
        /// <param name="fileName">The fileName name.</param>
        /// <param name="templateId">ModelId of the document.</param>
        /// <returns>false on errors .</returns>
        bool DeleteReturn(string fileName, string templateId);

        /// <summary>Directory permission error</summary>
        /// <value>the error string.</value>
        string DirectoryPermissionError { get; set; }

        /// <summary>
        /// Gets the latest taxfile format
        /// </summary>
        /// <returns>The taxfile format</returns>
        TaxFileFormat GetLatestTaxFileFormat();
    }
}
