/*
 * Top of the summary tree: each value wraps a summary group, and Totals wraps a summary total.
 * Binding and ModelUUIDs are strings held alongside these.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ISummaryCollection : ISimpleAsset, IModifiers
    {
        string Binding { get; set; }

        List<ISummaryCollectionValue> Values { get; set; }

        List<string> ModelUUIDs { get; set; }

        ITotals Totals { get; set; }

        List<IAction> Actions { get; set; }
    }
}
