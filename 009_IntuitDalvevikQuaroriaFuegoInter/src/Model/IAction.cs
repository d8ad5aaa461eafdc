/*
 * Describes an action by value, label, metadata and row number. Clone returns an untyped object,
 * so callers cast the copy.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Services;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IAction
    {
        string Value { get; set; }

        ISimpleLabel Label { get; set; }

        IAcitonMetaData MetaData { get; set; }

        int RowNumber { get; set; }

        object Clone();
    }
}
