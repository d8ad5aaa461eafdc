/*
 * Combines the simple and applicability asset contracts and adds a label.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;

namespace Intuit.Dalvevik.Quaroria.Fuego.Player.Model
{
    public interface IDataGridAsset: ISimpleAsset, IApplicabilityAsset
    {
        ILabel Label { get; set; }
    }
}
