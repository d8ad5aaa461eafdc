using System.Collections.Generic;
using System.Linq;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// Shared property between Intuit.Dalvevik.Dalvevik.Forms and Intuit.Dalvevik.Quaroria.Service for accessing forms availability from QUARORIA
    /// </summary>
    public interface IFormsAvailability
    {
        //Returns the ISO-formatted date, if available.
        string RequestAvailabilityDate(string formset, string form, AvailabilityDate typeOfDate, bool allowDownload);

        //Are any forms non-final?
        bool AnyNonFinalFormsOfType(FormsTest type);

        //Return the status and download URL
        List<FormsAvailableInfo> GetFormsAvailabilityDisplayInfo(bool allowDownload);

        /// <summary>
        /// Gets a user-facing message describing the notifications of the status of forms availability
        /// </summary>
        string GetFormsAvailabilityNotification();

        //Check for the presence of a file on disk for a particular formset
        bool FileExistsForFormset(string formset);

        //Check that the date for each available forms' availability is between UTC and 48h from now
        bool FormsWithinExpectedDateRange();

        /// <summary>
        /// When fedOnly is true, only federal non-final forms are considered.
        /// </summary>
        bool AreAllNonFinalFormsAvailable(bool fedOnly);

        /// <summary>
        /// The formset id is the same identifier used by FileExistsForFormset.
        /// </summary>
        bool IsStateAvailable(string formset);

    }

}
