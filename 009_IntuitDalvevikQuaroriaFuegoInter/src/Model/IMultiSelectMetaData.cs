/*
 * Carries a role string for a multiselect asset.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IMultiSelectMetaData
    {
        String Role { get; set; }
    }
}
