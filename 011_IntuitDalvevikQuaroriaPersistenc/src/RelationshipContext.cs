/*
 * Input to PrepareManifest: a typed link whose manifest entry keeps only From.EntityId and
 * To.EntityId.
 */
namespace Intuit.Dalvevik.Quaroria.Persistence
{
    public class RelationshipContext
    {
        public RelationshipType RelationshipType { get; set; }
        public DocumentContext From { get; set; }
        public DocumentContext To { get; set; }
    }
}
