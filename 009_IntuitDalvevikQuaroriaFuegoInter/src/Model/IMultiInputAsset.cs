/*
 * A bound data-grid asset whose Value is an input group, with actions and metadata that carries
 * row limits.
 */
using System;
using System.Collections.Generic;
using Intuit.Dalvevik.Quaroria.Fuego.Player.Model;


namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IMultiInputAsset : IDataGridAsset, ISimpleAsset, IApplicabilityAsset
    {
        String Binding { get; set; }

        IInputGroup Value { get; set; }

        List<IAction> Actions { get; set; }

        IMetaData MetaData { get; set; }

    }
}
