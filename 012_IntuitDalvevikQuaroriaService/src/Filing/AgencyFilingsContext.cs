/*
 * Adds nothing to TaxReturnProjectContext; the constructor hands the project straight to the base
 * class.
 */
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
    public class AgencyFilingsContext : TaxReturnProjectContext
    {
        public AgencyFilingsContext(TaxReturnProject taxReturnProject) 
            : base(taxReturnProject)
        {
        }
    }
}
