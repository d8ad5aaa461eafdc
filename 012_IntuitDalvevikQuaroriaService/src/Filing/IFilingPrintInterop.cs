using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
    /// <summary>
    /// Read-only lists of formsets that need printed e-file paperwork or that have errors.
    /// </summary>
    public interface IFilingPrintInterop
    {
        /// <summary>
        /// Returns the list of formsets that required paper work to be printed.
        /// </summary>
        List<FormSetIdentification> FormsetsWithEFPaperworkToPrint { get; }
        /// <summary>
        /// Lists the formsets that have errors.
        /// </summary>
        List<FormsetErrors> FormsetsWithErrors { get; }
    }
}
