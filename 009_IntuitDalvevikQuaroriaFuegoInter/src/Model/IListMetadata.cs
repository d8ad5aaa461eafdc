/*
 * Names the kind of list through a ListType string.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IListMetadata
    {
        string ListType { get; set; }
    }
}
