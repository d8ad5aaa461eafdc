/*
 * Sets the continue button and tooltip text to "Amend" and returns Amend from GetReturnMode, so
 * the inherited new-1040 command starts an amended return.
 */
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal
{
    public class AmendViewModel : AmendExtendBaseViewModel
    {
        public AmendViewModel()
        {
            ContinueButtonContent = "Amend";
            ToolTipContent = "Amend";
        }

        public string ContinueButtonContent { get; set; }

        public string ToolTipContent { get; set; }

        protected override TaxReturnMode GetReturnMode()
        {
            return TaxReturnMode.Amend;
        }
    }
}
