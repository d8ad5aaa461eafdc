/*
 * Supplies a fixed subtitle for the extension view and returns Extend from GetReturnMode, so the
 * inherited new-1040 command starts the return in extension mode.
 */
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal
{
    public class ExtendViewModel : AmendExtendBaseViewModel
    {
        public const string MyExtensionSubTitle = "Unable to finish your tax return by April 17, 2019? No problem, make a selection below and we'll help you file an extension.";
        public string ExtensionSubTitle
        {
            get
            {
                return MyExtensionSubTitle;
            }

        }

        protected override TaxReturnMode GetReturnMode()
        {
            return TaxReturnMode.Extend;
        }
    }
}
