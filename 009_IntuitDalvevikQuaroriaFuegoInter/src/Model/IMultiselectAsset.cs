/*
 * A field asset with a list of multiselect choices and role metadata; Columns restates
 * IFieldAsset.Columns.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IMultiselectAsset : IFieldAsset, ISimpleAsset, IModifiers
    {
        IMultiSelectMetaData MetaData { get; set; }

        List<IMultiselectChoice> Choices { get; set; }

        double Columns { get; set; }
    }
}
