/*
 * Carries a type, a value string and the group info returned in a view definition.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IData
    {
        string Type { get; set; }

        string Value { get; set; }

        IGroupInfo GroupInfo { get; set; }
    }
}
