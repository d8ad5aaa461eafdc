/*
 * A data-grid table built from header and footer collection assets around a list of rows. Each row
 * is a field collection, and the table has role metadata.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Player.Model;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ITabularDataAsset: IDataGridAsset,ISimpleAsset,IApplicabilityAsset,IModifiers
    {
        IHeader Header { get; set; }
        List<IRow> Rows { get; set; }
        IFooter Footer { get; set; }

        ITabularDataMetaData MetaData { get; set; }

    }
}
