/*
 * Carries a role string for tabular data.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ITabularDataMetaData
    {
        String Role { get; set; }
    }
}
