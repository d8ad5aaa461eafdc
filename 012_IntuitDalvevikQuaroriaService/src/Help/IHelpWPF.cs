/*
 * Reports whether field help of a given type exists for a screen id.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Help
{
    public interface IHelpWPF
    {
        bool DoesFieldHelpExist(HelpType helpType, string screenId);
    }
}
