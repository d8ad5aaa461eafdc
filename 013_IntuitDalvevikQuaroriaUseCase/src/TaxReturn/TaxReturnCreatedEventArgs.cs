/*
 * Event data for a newly created tax return, carrying the new and previous projects, the display
 * mode and the return mode. The longer constructor chains to the shorter one and then also sets a
 * group template id and a transfer file name. When the shorter constructor is used, those two stay
 * null.
 */
using System;
using Intuit.Dalvevik.Quaroria.Persistence;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.UseCase.TaxReturn
{
    public class TaxReturnCreatedEventArgs : System.EventArgs
    {

        /// <summary>
        /// Both constructors assign Mode, so this initial Normal value is always overwritten during
        /// construction.
        /// </summary>
        TaxReturnMode myMode = TaxReturnMode.Normal;

        public TaxReturnCreatedEventArgs(Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxReturnProject newTaxReturn, DisplayTaxReturnMode displayMode, TaxReturnProject oldTaxReturn, TaxReturnMode mode)
        {
            NewTaxReturn = newTaxReturn;
            DisplayMode = displayMode;
            OldTaxReturn = oldTaxReturn;
            Mode = mode;
        }

        public TaxReturnCreatedEventArgs(Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxReturnProject newTaxReturn, DisplayTaxReturnMode displayMode, TaxReturnProject oldTaxReturn, TaxReturnMode mode, String groupTemplateId, String filename)
            : this(newTaxReturn, displayMode,oldTaxReturn, mode)
        {
            GroupTemplateId = groupTemplateId;
            TransferFilename = filename;
        }

        public String GroupTemplateId { get; set; }
        public DisplayTaxReturnMode DisplayMode { get; set; }
        public TaxReturnProject NewTaxReturn { get; set; }
        public TaxReturnProject OldTaxReturn { get; set; }
        /// <summary>
        /// Backed by myMode, while the other properties are auto-implemented; all of them stay
        /// settable after construction.
        /// </summary>
        public TaxReturnMode Mode { get { return myMode; } set { myMode = value; } }
        public String TransferFilename { get; set; }
    }

}
