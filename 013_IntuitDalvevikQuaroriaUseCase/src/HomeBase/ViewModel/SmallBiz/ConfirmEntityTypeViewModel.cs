/*
 * Backs the screen where the user confirms the entity type read from the chosen QB company file.
 * The company info is taken once from the import service's LeadByQBContext at construction. Its
 * TaxForm text is mapped through the base class's GetTaxFormType both for display and for picking
 * the formset template. Continue marks the QB import as active and then either starts a new return
 * from that template or falls back to manual group selection. Back clears the import flag before
 * navigating back.
 */
using System;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Logging;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Quaroria.Presentation;
using Intuit.Dalvevik.Quaroria.PresentationServices.LeadByQB;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Quaroria.Service.Import;
using Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    public class ConfirmEntityTypeViewModel : LeadByQBBaseViewModel
    {
        private CompanyInfo mySelectedQBFile;

        public ConfirmEntityTypeViewModel()
        {
            IImportService importService = Ioc.TryResolve<IImportService>();
            // SelectedCompanyInfo is read a single time, so later changes to the context are not
            // seen by this instance.
            mySelectedQBFile = importService.LeadByQBContext.SelectedCompanyInfo;
        }

        public string QBCompanyName
        {
            get
            {
                if (IsInDesignMode)
                    return "Stark Industries";

                if (mySelectedQBFile != null)
                    return mySelectedQBFile.CompanyName;

                return "Your Business";
            }
        }

        public string QBEntityType
        {
            get
            {
                if (IsInDesignMode)
                    return "S Corp";

                if (mySelectedQBFile != null)
                {
                    // The tax form text is trimmed before matching; for example, " 1065 " maps to
                    // Form1065 and displays as "a Partnership".
                    return GetEntityTypeName(GetTaxFormType(mySelectedQBFile.TaxForm.Trim()));
                }
                return "Unknown Entity Type";
            }
        }

        #region Support @properties

        internal static string myFiduciaryTrustEntityType = "a Fiduciary/Trust";
        internal static string myPartnershipEntityType = "a Partnership";
        internal static string myCorporationEntityType = "a Corporation";
        internal static string mySCorpEntityType = "an S Corporation";

        /// <summary>
        /// Form1041 and FormOther share the fiduciary/trust phrase. FormNone, which GetTaxFormType
        /// returns for unrecognized text, lands in default: the error is logged and an empty string
        /// is returned, so the entity type shows blank.
        /// </summary>
        internal string GetEntityTypeName(TaxFormType taxFormType)
        {
            string entityType = string.Empty;
            switch(taxFormType)
            {
                case TaxFormType.Form1041:
                case TaxFormType.FormOther:
                    entityType = myFiduciaryTrustEntityType;
                    break;
                case TaxFormType.Form1065:
                    entityType = myPartnershipEntityType;
                    break;
                case TaxFormType.Form1120:
                    entityType = myCorporationEntityType;
                    break;
                case TaxFormType.Form1120S:
                    entityType = mySCorpEntityType;
                    break;
                default:
                    Map.Logger.Instance().Error(string.Format("GetEntityTypeName - Unsupported tax form encountered : {0}", taxFormType.ToString()));
                    break;
            }

            return entityType;
        }
        #endregion

        /// <summary>
        /// Defaults to true, so continuing without touching the choice accepts the detected entity
        /// type.
        /// </summary>
        private bool myEntityTypeConfirmed = true;
        public bool EntityTypeConfirmed
        {
            get { return myEntityTypeConfirmed; }
            set
            {
                myEntityTypeConfirmed = value;
                OnPropertyChanged("EntityTypeConfirmed");
            }
        }

        protected override void ExecuteBackCommand()
        {
            // Check to see if we need to revert the Import QB flow
            IImportService importService = Ioc.TryResolve<IImportService>();
            if (importService != null)
            {
                // Clearing ImportBizInfoFromQB undoes the flag that Continue sets, so stepping
                // back does not leave a QB import marked as in progress.
                importService.LeadByQBContext.ImportBizInfoFromQB = false;
            }

            base.ExecuteBackCommand();
        }
        

        protected override void ExecuteContinueCommand()
        {
            Logger.Instance().Trace("Continue from 'Confirm Entity Type' Screen");
            // The flag is set before branching, so even when the user rejects the entity type, the
            // flow moves on with QB import marked as active.
            Ioc.TryResolve<IImportService>().LeadByQBContext.ImportBizInfoFromQB = true;

            if (EntityTypeConfirmed)
            {
                // The template id is derived as TaxForm text, then TaxFormType, then
                // GetFormSetTemplateId; for example, "1120S" gives Form1120S and
                // TemplateIdConfig.TemplateId1120S.
                NewTaxReturnEventArgs eventArgs = new NewTaxReturnEventArgs(GetFormSetTemplateId(GetTaxFormType(mySelectedQBFile.TaxForm.Trim())), TaxReturnMode.Normal);
                UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.NewTaxReturn, this, eventArgs);
            }
            else
            {
                // Rejecting the detected entity type sends the user to group selection to pick the
                // return type by hand.
                ActivateTRMViewEventArgs e = new ActivateTRMViewEventArgs(TRMView.GroupSelect);
                ActivateTRMView(this, e);
            }
        }
    }
}
