/*
 * Labels a list of topic entries, each wrapping an untyped asset.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ICoveredTopics
    {
        ILabel Label { get; set; }

        List<ITopic> Topics { get; set; }
    }
}
