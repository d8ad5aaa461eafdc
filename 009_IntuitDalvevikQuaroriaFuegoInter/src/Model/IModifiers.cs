/*
 * Gives an asset a list of modifiers.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IModifiers
    {
        List<IModifier> Modifiers { get; set; }
    }
}
