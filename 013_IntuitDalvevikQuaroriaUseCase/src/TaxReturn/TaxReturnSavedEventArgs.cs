/*
 * Event data that wraps the saved tax return project; the constructor stores it through the
 * settable TaxReturn property.
 */
using System;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.UseCase.TaxReturn
{
    public class TaxReturnSavedEventArgs: EventArgs
    {

        TaxReturnProject myTaxReturnProject;
        public TaxReturnSavedEventArgs(TaxReturnProject taxReturn)
        {
            TaxReturn = taxReturn;
        }

        public TaxReturnProject TaxReturn {get{return myTaxReturnProject;} set{myTaxReturnProject=value;}}
    }
}
