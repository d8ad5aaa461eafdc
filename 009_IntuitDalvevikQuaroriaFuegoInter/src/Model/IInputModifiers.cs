/*
 * Gives an asset a list of input modifiers.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IInputModifiers
    {
        List<IInputModifier> Modifiers { get; set; }
    }
}
