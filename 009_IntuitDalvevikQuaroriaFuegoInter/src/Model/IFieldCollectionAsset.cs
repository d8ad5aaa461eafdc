/*
 * A collection asset bound to data, which adds actions, result text and additional info.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IFieldCollectionAsset : ICollectionAsset, ISimpleAsset, IModifiers, IApplicabilityAsset
    {
        /// <summary>
        /// Label, Values and Applicability restate inherited members; a single public property in
        /// an implementer satisfies each pair.
        /// </summary>
        ILabel Label { get; set; }

        dynamic Values { get; set; }

        IAdditionalInfo AdditionalInfo { get; set; }

        string Binding { get; set; }

        IResultText ResultText { get; set; }

        List<IAction> Actions { get; set; }

        string Applicability { get; set; }
    }
}
