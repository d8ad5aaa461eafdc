/*
 * Event data for a tax return transfer, pairing a project with its display mode. Both values are
 * set through the property setters and can be changed later.
 */
using System;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.UseCase.TaxReturn
{
    public class TaxReturnTransferEventArgs : System.EventArgs
    {
        DisplayTaxReturnMode myDisplayMode;
        TaxReturnProject myTaxReturn;
        public TaxReturnTransferEventArgs(Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxReturnProject taxReturn, DisplayTaxReturnMode displayMode)
        {
            TaxReturn = taxReturn;
            DisplayMode = displayMode;
        }

        public DisplayTaxReturnMode DisplayMode {get { return myDisplayMode; } set{myDisplayMode=value;}}
        public TaxReturnProject TaxReturn { get{return myTaxReturn;} set{myTaxReturn=value;}}
    }

}
