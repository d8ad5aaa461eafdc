using System.Linq;

namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
    /// <summary>
    /// The service that tracks invoice related status.
    /// </summary>
    public interface IFilingService
    {
        /// <summary>
        /// Returns the filing status for the agencies described by the context.
        /// </summary>
        AgencyFilingStatus GetAgencyFilings(AgencyFilingsContext context);

        // is there any worksheet from any forms set to print in this return
        bool HasWorksheetToPrint();

        /// <summary>
        /// Have we reported the first filing of the type
        /// </summary>
        /// <param name="filingType">eFile or Print</param>
        /// <returns>Whether this is the first time we filed</returns>
        bool HasReportedFirstFiling(AgencyFilingStatus.AgencyFilingTypes filingType);
        /// <summary>
        /// Report the firt filing
        /// </summary>
        /// <param name="filingType">which filing type reorted</param>
        void ReportFirstFiling(AgencyFilingStatus.AgencyFilingTypes filingType);
         /// <summary>
        /// Indicates whether a eFile failing happens due to MD LocalPrinting scenario
        /// </summary>
        /// <param name="formsetId">id of the formset that is being tried for efiling</param>
        /// <returns>indicates if efiling is blocked</returns>
        bool IsEFileBlocked(string formsetId);
    }
}
