/*
 * A simple asset whose label text is a single string value.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ILabelAsset : ISimpleAsset
    {
        String Value { get; set; }
    }
}
