/*
 * Supplies the existing-returns list for a panel that offers to continue W2/1099 work, keeping
 * only returns whose template is the W2/1099 template. It also exposes a bindable visibility flag
 * for that panel.
 */
using System.Collections.Generic;
using Intuit.Dalvevik.Quaroria.Kernel.Config;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    public class ContinueW21099PanelViewModel : FileListSmallBizBaseViewModel
    {
        public ContinueW21099PanelViewModel()
        {
        }

        public ContinueW21099PanelViewModel(TaxReturnPresenter taxReturnPresenter)
        {
            this.taxReturnPresenter = taxReturnPresenter;
        }

        protected override IList<ReturnInfo> GetExistingReturns()
        {
            // Relies on taxReturnPresenter, which only the presenter-taking constructor sets. For
            // example, three saved returns of which one has TemplateIdW21099 yield a one-item
            // list, and no matches yield an empty list.
            IList<ReturnInfo> returns = taxReturnPresenter.GetExistingReturns();
            IList<ReturnInfo> returnsFilt = new List<ReturnInfo>();
            foreach (ReturnInfo returnInfo in returns)
            {
                if (returnInfo.TemplateId == TemplateIdConfig.TemplateIdW21099)
                {
                    returnsFilt.Add(returnInfo);
                }
            }

            return returnsFilt;
        }

        // W2 1099 input enablers
        private bool myContinueW21099PanelVisibility;

        public bool ContinueW21099PanelVisibility
        {
            get { return myContinueW21099PanelVisibility; }
            set
            {
                myContinueW21099PanelVisibility = value;
                // Raises change notification so the bound panel shows or hides.
                OnPropertyChanged("ContinueW21099PanelVisibility");
            }
        }
    }
}
