/*
 * Exposes a layout's controls as a list that can be changed but not replaced.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Config
{
    public interface IGenericLayoutConfig
    {
        List<IControl> Controls { get; }
    }
}
