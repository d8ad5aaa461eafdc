using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Security;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
    #region Enums and Delegates

    /// <summary>
    /// The various filing category.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum FilingChoice
    {
        /// <summary>
        /// No filing has been specified.
        /// </summary>
        NoneChosen,

        /// <summary>
        /// Only federal return is chosen.
        /// </summary>
        FedOnly,

        /// <summary>
        /// Only state return is chosen.
        /// </summary>
        StateOnly,

        /// <summary>
        /// Both federal and state return are chosen.
        /// </summary>
        FedAndState,

        /// <summary>
        /// Federal Extension return is chosen.
        /// </summary>
        FedExtOnly,

        /// <summary>
        /// Federal extension and one federal or no federal return is chosen.
        /// </summary>
        FedExtAndState,
    }    

    /// <summary>
    /// The various review status returned from the Review service.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum ReviewStatus
    {
        /// <summary>
        /// Review passed.
        /// </summary>
        Passed = 0,

        /// <summary>
        /// Failed.
        /// </summary>
        Failed = 1,

        /// <summary>
        /// There are errors in the review result.
        /// </summary>
        Error = 2
    }

    /// <summary>
    /// The status of transmission was success, the endpoint is active for eventual validation
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum TransmitError
    {
        /// <summary>
        /// The wrapper resulted in no errors
        /// </summary>
        None = 0,

        /// <summary>
        /// The return must be calculated before bundling.
        /// </summary>
        ReturnNotCalculated,

        /// <summary>
        /// The wrapper has no wrappers in it, cannot transmit
        /// </summary>
        WrapperCountZero,

        /// <summary>
        /// At least one attachment was not found
        /// </summary>
        AttachmentFileNotFound,

        /// <summary>
        /// Anything else
        /// </summary>
        Generic
    }

    /// <summary>
    /// Values are explicit from 0 to 3. DontKnow and ServerDown mean the transmit status could not
    /// be confirmed, which is different from ReturnNotThere.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum TransmitFileStatus
    {
        ReturnThere = 0,
        ReturnNotThere = 1,
        DontKnow = 2,
        ServerDown = 3
    }

    /// <summary>
    /// Values are explicit, so do not reorder the members.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum PDFAttachmentChoice
    {
        /// <summary>
        /// No good explanation given for why none is chosen. But none is chosen.
        /// </summary>
        None = 0,

        /// <summary>
        /// Scan to PDF
        /// </summary>
        ScanToPDF = 1,

        /// <summary>
        /// Fax to PDF
        /// </summary>
        FaxToPDF = 2
    }    
    #endregion

    /// <summary>
    /// Interface to collect electronic filing information.
    /// </summary>
    public interface IElectronicFilingInterop
    {
        /// <summary>
        /// Properties ending in DontActivate are variants of the matching property without that
        /// suffix.
        /// </summary>
        bool IsFedPrintToFile { get; }
        bool IsFedPrintToFileDontActivate { get; }

        string TrackingEMailAddress { get; }
        string BalanceDueCreditCardNumber { get; }
        DateTime LastUpdate { get; }
        DateTime IRSEfileGoLiveDate { get; }
        bool IsPayWithCreditCard { get; }
        string FedInterviewExitCode { get; }
        string ActiveInterviewExitCode { get; }

        /// <summary>
        /// The flags are passed as strings, not as bools.
        /// </summary>
        void SetStateAssignmentTable(string formSetId, string requiresPrinting, string postAckComplete);
        /// <summary>
        /// Changes the active formset. RestoreFederalFormset switches back to the federal one.
        /// </summary>
        void SetStateFormset(string formSetId, bool isMCT);
        /// <summary>
        /// The result is Passed, Failed or Error, as defined in ReviewStatus.
        /// </summary>
        ReviewStatus RunReview(string formSetId, bool isFederal);
        bool HasStateNotInstalled { get; }
        bool AllReturnsAccepted { get; }
        void RestoreFederalFormset();
        bool IsUserOptOut { get; }
        bool IsQualifiedStateEFRebate { get; }
        bool IsHeldReturn { get; }
        bool IsFederalSelectedForEF { get; }
        bool IsFederalSelectedForEFDontActivate { get; }
        bool IsFederalExtensionSelectedForEF { get; }
        bool OnlyStateEFSupported { get; }
        List<string> UninstalledRequiredStates { get; }
        FilingChoice LatestFilingChoice { get; set; }
        bool InitializeState();
        List<StateInfo> SelectedEFilingList { get; }
        List<StateEstimatedPaymentInfo> SelectedEstimatedPaymentList { get; }
        List<StateEstimatedPaymentInfo> TransmittedEstimatedPaymentList { get; }
        List<StateInfo> InstalledStatesList { get; }
        List<StateInfo> StatesToRunList { get; }
        bool StartStateInterview(string fsid);
        void UpdateAllFormsets();
        bool InitializeExceptionCode(bool hasFederalNonFinalForms);
        bool ClearConversionList();
        bool AddConversionFormSet(string formSetId);
        bool SaveDataFile();
        /// <summary>
        /// Returns TransmitError.None when the wrapper was built. Any other value names the reason
        /// it could not be transmitted.
        /// </summary>
        TransmitError CreateWrapper(WrapperContext context);
        /// <summary>
        /// CreditCardList can be read and written.
        /// </summary>
        List<CreditCardInfo> CreditCardList { get; set; }
        void EntitlementPurchase();
        void CommitSelectedStatesAsEFiled();
        bool IsEFSupported();
        bool IsFedTaxDue();
        FormFieldAddress GetEFBoxAddress();
    }
}
