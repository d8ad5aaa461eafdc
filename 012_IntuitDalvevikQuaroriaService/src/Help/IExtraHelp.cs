/*
 * Shows extra help for a topic named by a string.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Help
{
    public interface IExtraHelp
    {
        void DisplayExtraHelp(string ehTopic);
    }
}
