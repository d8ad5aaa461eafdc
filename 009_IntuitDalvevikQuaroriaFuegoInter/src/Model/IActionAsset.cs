/*
 * An asset-level action with a label, a string value and a dynamic Exp whose members bind at run
 * time.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IActionAsset : ISimpleAsset
    {
        ISimpleLabel Label { get; set; }

        string Value { get; set; }

        dynamic Exp { get; set; }
    }
}
