/*
 * A field asset tied to data through its Binding string, with label, result text, additional and
 * primary info.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.FlowController;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Services;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IFieldAsset : ISimpleAsset
    {
        string Binding { get; set; }

        IResultText ResultText { get; set; }

        IAdditionalInfo AdditionalInfo { get; set; }

        ILabel Label { get; set; }

        /// <summary>
        /// Id restates ISimpleAsset.Id; one public property in an implementing class satisfies both
        /// declarations.
        /// </summary>
        string Id { get; set; }

        string Applicability { get; set; }

        IPrimaryInfo PrimaryInfo { get; set; }
        double Columns { get; set; }

        bool LabelTextItemsVisibility { get; set; }

    }
}
