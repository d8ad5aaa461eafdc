using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    /// <summary>
    /// Groups summary fields, each wrapped by a group value, together with actions for the group.
    /// </summary>
    public interface ISummaryGroup : ISimpleAsset
    {
        List<ISummaryGroupValue> Values { get; set; }

        List<IAction> Actions { get; set; }
    }
}
