/*
 * Four states, and kNone comes first, so it is the default value.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    public enum ExpansionState
    {
        kNone,
        kExpanded,
        kCollapsed,
        kHidden
    }
}
