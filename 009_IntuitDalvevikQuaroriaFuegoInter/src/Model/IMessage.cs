/*
 * Holds a validation message as a plain string asset.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IMessage
    {
        String Asset { get; set; }
    }
}
