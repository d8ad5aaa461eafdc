/*
 * One multiselect option with its own binding, label, value and applicability. Exclusive is a
 * nullable bool, so it can be true, false or null.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IMultiselectChoice
    {
        string Id { get; set; }

        string Binding { get; set; }

        ILabel Label { get; set; }

        string Value { get; set; }

        List<IAdditionalInfo> AdditionalInfo { get; set; }

        bool? Exclusive { get; set; }

        string Applicability { get; set; }
    }
}
