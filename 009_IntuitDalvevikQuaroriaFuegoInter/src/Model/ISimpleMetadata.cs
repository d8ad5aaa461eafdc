/*
 * Base media metadata made of MIME type, reference and source strings.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ISimpleMetadata
    {
        string MimeType { get; set; }
        
        String Ref { get; set; }

        String Source { get; set; }
    }
}
