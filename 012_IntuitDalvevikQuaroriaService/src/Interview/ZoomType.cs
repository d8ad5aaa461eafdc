/*
 * Zoom in, zoom out, reset, or zoom to a specific level; In is 0 and is the default.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    public enum ZoomType
    {
        In,
        Out,
        Reset,
        Specific
    }
}
