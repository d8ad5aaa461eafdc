using System.Collections.Generic;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.Service.Filing;
using static Intuit.Dalvevik.Quaroria.Service.TaxDataModel.GroupTemplate;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// Debug-side view of non-final markings and the errors they produce.
    /// </summary>
    public interface IFormsAvailabilityDebugConfiguration
    {
        /// <summary>
        /// Holds the non-final errors only. GroupCopyErrors is the wider set of custom errors.
        /// </summary>
        ICollection<GroupCopyErrorItem> NonFinalFormsErrors { get; }
        
        /// <summary>
        /// Expandable structure to hold all the events raised by custom errors
        /// include: NonFinal form errors, printing to file errors
        /// </summary>
        ICollection<GroupCopyErrorItem> GroupCopyErrors { get; }

        /// <summary>
        /// Formsets that currently carry errors.
        /// </summary>
        List<FormsetErrors> FormsetsWithErrors { get; }
        
        /// <summary>
        /// IsMarkedAsNonFinal covers the mark set through MarkAsNonFinal. IsNonFinal has a separate
        /// name and can answer differently.
        /// </summary>
        bool IsMarkedAsNonFinal(string formsetId, string formId);
        bool IsNonFinal(string formsetId, string formId);

        /// <summary>
        /// Marks specified form as non final
        /// </summary>
        /// <param name="formsetId">formsetId</param>
        /// <param name="scope">form scope</param>
        /// <param name="formId">Form id</param>
        /// <returns>returns true if the form is marked as non final successfully</returns>
        bool MarkAsNonFinal(string formsetId, AgencyScopeType scope, string formId);

        /// <summary>
        /// Un Mark specified form as non final
        /// </summary>
        /// <param name="formsetId">formsetId</param>
        /// <param name="formId">Form id</param>
        /// <returns>returns true if the form is unmarked successfully</returns>
        bool UnMarkNonFinal(string formsetId, string formId);

        /// <summary>
        /// Adds errors from forms marked as non-final to the counts in the given container list.
        /// </summary>
        void UpdateErrorCountWithMarkedAsNonFinalErrors(IList<ContainerCopyList> list);
    }
}
