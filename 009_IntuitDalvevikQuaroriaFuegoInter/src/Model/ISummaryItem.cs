/*
 * A labelled summary value whose metadata is dynamic.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ISummaryItem : ISimpleAsset
    {
        ISimpleLabel Label { get; set; }

        ISimpleValue Value { get; set; }

        dynamic MetaData { get; set; }
    }
}
