using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    /// <summary>
    /// A labelled totals block whose values each wrap a summary item, with actions.
    /// </summary>
    public interface ISummaryTotal : ISimpleAsset
    {
        ISimpleLabel Label { get; set; }

        List<ISummaryTotalValue> Values { get; set; }

        List<IAction> Actions { get; set; }
    }
}
