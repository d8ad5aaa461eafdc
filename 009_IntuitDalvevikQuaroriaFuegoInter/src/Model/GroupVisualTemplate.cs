/*
 * Lists the group template kinds, and IGroupVisualTemplate.Type exposes one read-only. The enum
 * members take implicit values from group = 0 to gateway = 6, so inserting a member shifts every
 * later value.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    #region Backing interfaces
    public interface IGroupVisualTemplate
    {
        GroupTemplateTypes Type { get; }
    }
    #endregion

    #region Enum
    public enum GroupTemplateTypes
    {
        group,
        subgroup,
        info,
        QAndA,
        navQAndA,
        summarygroup,
        gateway,
    }
    #endregion
}
