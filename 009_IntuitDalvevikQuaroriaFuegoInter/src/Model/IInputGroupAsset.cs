/*
 * Holds a group's child values as untyped objects alongside its actions.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IInputGroupAsset : ISimpleAsset
    {
        List<object> Values { get; set; }
        List<IAction> Actions { get; set; }
    }
}
