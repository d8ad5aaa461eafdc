/*
 * Lists the kinds of link that can be recorded between two stored documents.
 */
namespace Intuit.Dalvevik.Quaroria.Persistence
{
    public enum RelationshipType
    {
        [StringValue("/relationship/taxreturn/turbotax/experience")]
        EXPERIENCE = 0
    }
}
