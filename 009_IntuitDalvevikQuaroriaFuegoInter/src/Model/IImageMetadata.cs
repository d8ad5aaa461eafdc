/*
 * Adds a nullable width and height to simple media metadata.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IImageMetadata : ISimpleMetadata
    {
        Double? Width { get; set; }

        Double? Height { get; set; }
    }
}
