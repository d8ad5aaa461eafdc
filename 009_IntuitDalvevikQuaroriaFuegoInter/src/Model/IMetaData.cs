/*
 * Media metadata extended with a template, a binding, a model list, and integer row and length
 * limits. Input, multi input and modifier assets use it.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IMetaData : ISimpleMetadata
    {
        string Template { get; set; }

        string Binding { get; set; }

        List<string> Models { get; set; }

        int MinRows { get; set; }

        int MaxRows { get; set; }

        int MaxLength { get; set; }
        
    }
}
