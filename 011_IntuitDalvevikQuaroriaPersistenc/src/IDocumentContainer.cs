/*
 * Declares a document container that is opened either to read an existing file's documents or to
 * take new ones for a path. Documents are put and fetched by entity type, then the container is
 * saved or closed.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Persistence
{
    public interface IDocumentContainer
    {
        bool IsContainerOpen { get; }

        Dictionary<string, ManifestDocument> DocumentsList { get; }
        
        void OpenExistingContainerToGetDocuments(string containerPath);

        void OpenContainerToPutDocuments(string containerPath);

        void SaveContainer();

        void CloseContainer();

        DocumentContext GetDocument(EntityType documentType);

        void PutDocument(DocumentContext documentToStore);
    }
}
