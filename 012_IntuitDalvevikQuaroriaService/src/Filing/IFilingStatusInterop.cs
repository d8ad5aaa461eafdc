using System;
using System.Collections.Generic;
using System.Linq;

namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
    /// <summary>
    /// The filing status of a return
    /// </summary>
    public enum FilingStatusType
    {
        /// <summary>
        /// NoStatus is the first member, so it is the default filing status.
        /// </summary>
        NoStatus,
        Transmitted,
        Accepted,
        Rejected,
        PotentiallyFiled,
        FTBFiled,
        Notification,
        Conditional,
        FinalAccept
    }

    /// <summary>
    /// New interop service for filing status
    /// </summary>
    public interface IFilingStatusInterop
    {
        #region -- Filing Counter Functions --

        /// <summary>
        /// Resets the filing counter value to zero.
        /// </summary>
        void ClearFilingCounter();
        /// <summary>
        /// Returns the current value of the FilingCounter.
        /// </summary>
        /// <returns>number of times the program was run since last IRS activity</returns>
        int FilingCount();

        /// <summary>
        /// Sets the number of times the program has been run since last IRS activity. 
        /// Use with caution as this function sets the filing counter to the given value.
        /// Primarily used for debug purposes.
        /// </summary>
        /// <param name="value">value to set the counter to</param>
        void SetFilingCounter(int value);

        /// <summary>
        /// Increments or decrements the number of times the program has been run since last IRS activity
        /// </summary>
        /// <param name="increment">if true, add one to the counter, if false subtract one from the counter.</param>
        void UpdateFilingCounter(bool increment);

        #endregion

        #region -- Filing Status Functions --

        /// <summary>
        /// Use this function to clear all EF ETS Stored Info.
        /// Does not delete any files.
        /// Clears the values of all class-level String variables.
        /// Sets last status update = '1'-Jan-1950' so will force status update on reset!
        /// Also sets myPreviousTransmit = false, myPotentiallyFiled = false and myAreAllReturnsAccepted = false (!important!)
        /// </summary>
        /// <returns>Boolean confirming successful accomplishment </returns>
        bool DebugClearFilingInfo();

        /// <summary>
        /// Return the status_check object
        /// </summary>
        /// <param name="response">response</param>
        /// <returns>The parsed status_check response</returns>
        StatusCheckResponse GetStatusResponse(string response);

        /// <summary>
        /// Return the status_check object for PY e-file
        /// </summary>
        /// <param name="response">response</param>
        /// <param name="taxPayerId">taxpayer ID</param>
        /// <returns>The parsed prior year status_check response</returns>
        FilingStatusType GetPYStatusResponse(string response, string taxPayerId);

        /// <summary>
        /// Return the volume_check object
        /// </summary>
        /// <param name="response">response</param>
        /// <returns>The parsed prior year volume_check response</returns>
        VolumeCheckResponse GetVolumeCheckResponse(string response);

        /// <summary>
        /// Return the validation status_check object
        /// </summary>
        /// <param name="response">response</param>
        /// <returns>The parsed validation status_check response</returns>
        StatusCheckResponse GetValidationResponse(string response);

        /// <summary>
        /// Return the volume_check object for validation
        /// </summary>
        /// <param name="response">response</param>
        /// <returns>The parsed validation volume_check response</returns>
        VolumeCheckResponse GetValidationVolumeCheckResponse(string response);

        /// <summary>
        /// Return the transmit response object
        /// </summary>
        /// <param name="response">response</param>
        /// <returns>The parsed validation volume_check response</returns>
        TransmitResponse GetTransmitResponse(string response);

        /// <summary>
        /// Returns a string taxpayer id
        /// </summary>
        string TaxPayerId { get; }

        /// <summary>
        /// Returns the prior year token needed for status_check transaction
        /// </summary>
        string AuthToken { get; }

        /// <summary>
        /// The taxpayer ID and auth token are passed in explicitly. TaxPayerId and AuthToken are
        /// the usual sources.
        /// </summary>
        string GetStatusRequest(string taxPayerId, string authToken);
        /// <summary>
        /// The prior year is given as a string.
        /// </summary>
        string GetPYStatusRequest(string taxPayerId, string authToken, string priorYear);

        //Implemented on TPS side
        bool IsOverMinimumWaitForCheck { get; }

        /// <summary>
        /// Read-only status flags that the tracked filing state keeps up to date.
        /// </summary>
        bool IsTransmitted { get; }

        bool AnyReturnsNotTransmitted { get; }

        /// <summary>
        /// includeHistory controls whether earlier customer service messages are included.
        /// </summary>
        List<CustomerServiceMessageItem> GetCSMMessages(bool includeHistory);

        List<HistoryMessageItem> GetHistoryMessages();

        bool IsPotentiallyFiled { get; }

        bool FederalFiled { get; }

        bool IsEntityOKToFile { get; }

        /// <summary>
        /// Only allow setting the value of the private field to:
        ///     Initialized or BackendError or CheckStatusFailure
        /// Also, adjusts value of other class-level properties as needed.
        /// </summary>
        FilingStatusType StatusType { set; }

        /// <summary>
        /// Gets the Filing status of a specific formset.
        /// </summary>
        FilingStatusType GetStatusForFormset(string formSetId);

        /// <summary>
        /// Parses the response for this taxpayer and gives ReturnThere, ReturnNotThere, DontKnow or
        /// ServerDown.
        /// </summary>
        TransmitFileStatus CheckTransmitStatus(string response, string taxPayerId);

        bool HasEFStatusObject();

        /// <summary>
        /// Parses the response into one item per filing.
        /// </summary>
        List<FilingStatusItem> GetStatusItems(string response);
        /// <summary>
        /// Marks a single formset as potentially filed.
        /// </summary>
        void SetPotentiallyFiled(string formSetId);
        #endregion            
    } 
}
