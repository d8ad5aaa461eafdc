/*
 * Pairs a screen-size type string with an untyped value, the element of IControl.ScreenSize.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Config
{
    public interface IScreensize
    {
        string Type { get; set; }
        object Value { get; set; }
    }
}
