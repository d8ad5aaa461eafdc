/*
 * Backs the screen asking whether the business uses QB. Continue goes to the import-business-info
 * screen when the answer is yes and to manual group selection when it is no.
 */
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Logging;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Quaroria.Presentation;
using Intuit.Dalvevik.Quaroria.PresentationServices.LeadByQB;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    public class DoYouUseQBViewModel : LeadByQBBaseViewModel
    {
        /// <summary>
        /// Defaults to true, so pressing Continue without changing the answer goes to
        /// ImportBizInfo.
        /// </summary>
        private bool myBusinessUsedQB = true;

        public bool BusinessUsedQB
        {
            get { return myBusinessUsedQB; }
            set
            {
                myBusinessUsedQB = value;
                OnPropertyChanged("BusinessUsedQB");
            }
        }

        protected override void ExecuteContinueCommand()
        {
            Logger.Instance().Trace("Continue from 'Do You Use QB?' Screen");
            ActivateTRMViewEventArgs e = null;

            if (BusinessUsedQB)
                e = new ActivateTRMViewEventArgs(TRMView.ImportBizInfo);
            else
                e = new ActivateTRMViewEventArgs(TRMView.GroupSelect);

            if (e != null)
            {
                ActivateTRMView(this, e);
            }
        }
    }
}
