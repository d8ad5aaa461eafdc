/*
 * Carries a role string for a summary field.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ISummaryMetaData
    {
        String Role { get; set; }
    }
}
