/*
 * A summary line with label and value text assets and role metadata.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ISummaryField : ISimpleAsset
    {
        ISimpleLabel Label { get; set; }

        ISimpleValue Value { get; set; }

        ISummaryMetaData MetaData { get; set; }
    }
}
