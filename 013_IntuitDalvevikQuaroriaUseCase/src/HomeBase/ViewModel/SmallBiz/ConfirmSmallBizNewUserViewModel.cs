/*
 * A yes/no screen view model that holds whether the user is new. When Continue runs, it picks the
 * next view from that answer and hands it to the base class's view activation. The flag is the
 * only state, and it is read only at Continue time.
 */
using System.Linq;

using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.UI;

using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks;
using Intuit.Dalvevik.Quaroria.Service.Import.Util;
using Intuit.Dalvevik.Quaroria.Service.Import.IM_File;

using Intuit.Dalvevik.Common.ObjectUtilities;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Quaroria.Service.Import;
using Intuit.Dalvevik.Quaroria.UseCase.Commands;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    public class ConfirmSmallBizNewUserViewModel : LeadByQBBaseViewModel
    {
        public ConfirmSmallBizNewUserViewModel()
        {
            // nothing to do here
        }

        /// <summary>
        /// Starts as true, so a user who never changes the answer is sent on to the StartLeadByQB
        /// view.
        /// </summary>
        private bool myIsNewUser = true;
        public bool IsNewUser
        {
            get { return myIsNewUser; }
            set
            {
                myIsNewUser = value;
                base.OnPropertyChanged("IsNewUser");
            }
        }

        protected override void ExecuteContinueCommand()
        {
            Logger.Instance().Trace("Continue from 'Are You New to TTBiz?' Screen");

            ActivateTRMViewEventArgs args = null;

            // True leads to StartLeadByQB and false leads to TransferNoPYFileFound; the same base
            // activation call handles both.
            if (IsNewUser)
            {
                args = new ActivateTRMViewEventArgs(TRMView.StartLeadByQB);
            }
            else
            {
                args = new ActivateTRMViewEventArgs(TRMView.TransferNoPYFileFound);
            }

            if (args != null)
                base.ActivateTRMView(this, args);
        }
    }
}
