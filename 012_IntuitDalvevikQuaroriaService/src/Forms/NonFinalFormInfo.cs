/*
 * Pairs a form set identifier with a form identifier; both may be null.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    public class NonFinalFormInfo
    {
        public string FormSetId { get; set; }

        public string FormId { get; set; }
    }
}
