/*
 * Input record for ManifestService.PrepareManifest: one container document's id, type and CFP
 * link; PrepareManifest does not read DocumentContent.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Persistence
{
    public class DocumentContext
    {
        public string EntityId { get; set; }

        public byte[] DocumentContent { get; set; }

        public EntityType DocumentType { get; set; }

        public string CFPEntityId { get; set; }

        public DateTime CFPEntityVersion { get; set; }
    }
}
