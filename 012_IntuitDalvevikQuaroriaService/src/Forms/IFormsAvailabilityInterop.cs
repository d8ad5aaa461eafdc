using System.Collections.Generic;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// Bridges forms availability into callers that check e-file readiness.
    /// </summary>
    public interface IFormsAvailabilityInterop
    {
        /// <summary>
        /// IFormsAvailability service
        /// </summary>
        IFormsAvailability FormsAvailability { get; set; }
        /// <summary>
        /// Non-final forms kept so they persist with the return.
        /// </summary>
        List<NonFinalFormInfo> PersistedNonFinalForms { get; set; }

        /// <summary>
        /// Reports whether electronic filing is selected. HasHardStop is the check that actually
        /// blocks e-filing.
        /// </summary>
        bool IsEFChecked();

        /// <summary>
        /// Return true if an error will cause the return to not eFile
        /// </summary>
        /// <returns>true if will prevent filing, false otherwise</returns>
        bool HasHardStop();
    }
}
