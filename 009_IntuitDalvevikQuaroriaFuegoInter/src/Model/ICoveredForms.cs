/*
 * Labels a list of form entries, each wrapping an untyped asset.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ICoveredForms
    {
        ILabel Label { get; set; }

        List<IForm> Forms { get; set; }
    }
}
