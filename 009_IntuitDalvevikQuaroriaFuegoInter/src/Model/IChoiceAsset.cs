/*
 * A field asset whose options come as a list of IChoice entries.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IChoiceAsset : IFieldAsset, ISimpleAsset, IModifiers
    {
        List<IChoice> Choices { get; set; }
    }
}
