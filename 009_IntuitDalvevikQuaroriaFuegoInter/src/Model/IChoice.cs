using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    /// <summary>
    /// One selectable option with id, label, value, applicability and two binding strings, plus a
    /// list of additional info entries.
    /// </summary>
    public interface IChoice
    {
        string ID { get; set; }

        ILabel Label { get; set; }

        string Value { get; set; }

        List<IAdditionalInfo> AdditionalInfo { get; set; }

        string Applicability { get; set; }

        string ActionBinding { get; set; }

        string Binding { get; set; }

        /// <summary>
        /// ChoiceDetail is dynamic, so member access on it is bound only at run time.
        /// </summary>
        dynamic ChoiceDetail { get; set; }
    }
}
