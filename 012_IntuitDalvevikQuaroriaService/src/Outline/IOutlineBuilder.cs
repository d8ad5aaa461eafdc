/*
 * Contract with one method, which adds state topics for a given fsid string.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    public interface IOutlineBuilder
    {        
        void AddStateTopics(string fsid);
    }
}
