namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Intuit.Dalvevik.Map.Factory;
    using Intuit.Dalvevik.Quaroria.Service.Authentication;

    /// <summary>
    /// Picks the group templates that a new return may use.
    /// </summary>
    public interface IGroupTemplateFilter
    {
        bool Accept(GroupTemplate template);
    }

    /// <summary>Accepts the templates of one agency scope (federal, state, ...).</summary>
    public class AgencyScopeGroupTemplateFilter : IGroupTemplateFilter
    {
        private readonly GroupTemplate.AgencyScopeType scope;

        public AgencyScopeGroupTemplateFilter(GroupTemplate.AgencyScopeType scope)
        {
            this.scope = scope;
        }

        public bool Accept(GroupTemplate template)
        {
            return template.AgencyScope == this.scope;
        }
    }

    /// <summary>Accepts the templates whose id is in the list (comma separated); all when it is empty.</summary>
    public class SpecificGroupTemplateFilter : IGroupTemplateFilter
    {
        private readonly string[] ids;

        public SpecificGroupTemplateFilter(string ids)
        {
            this.ids = (ids ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(id => id.Trim()).ToArray();
        }

        public bool Accept(GroupTemplate template)
        {
            return this.ids.Length == 0 || this.ids.Contains(template.Id);
        }
    }

    /// <summary>
    /// Orders returns by their last use, the latest first: the order of the user's list that the
    /// tax return service keeps (saved or opened); returns not in it come last.
    /// </summary>
    public class MostRecentlyUsedExistingReturnComparer : IComparer<ReturnInfo>
    {
        private readonly List<string> used = Ioc.Resolve<ITaxReturnService>().GetExistingReturns().Select(info => info.FileName).ToList();

        public int Compare(ReturnInfo x, ReturnInfo y)
        {
            return this.LastUse(x).CompareTo(this.LastUse(y));
        }

        private int LastUse(ReturnInfo info)
        {
            int index = this.used.IndexOf(info.FileName);
            return index < 0 ? int.MaxValue : index;
        }
    }

    /// <summary>
    /// What the return screens show of the returns: the existing ones, last year's that can be
    /// transferred, the templates a new return may use; and the transfer itself, through the
    /// registered tax return and transfer services.
    /// </summary>
    public class TaxReturnPresenter
    {
        private readonly List<IGroupTemplateFilter> filters = new List<IGroupTemplateFilter>();

        public IComparer<ReturnInfo> ExistingReturnSortComparer { get; set; }

        public IList<GroupTemplate> GroupTemplates
        {
            get
            {
                ITaxDataModelService taxService = Ioc.Resolve<ITaxDataModelService>();
                return taxService.EnumerateGroupTemplates(new EnumerateGroupTemplatesContext(taxService.ActiveRuntime))
                    .Where(template => this.filters.All(filter => filter.Accept(template))).ToList();
            }
        }

        /// <summary>
        /// Last year's returns found on this computer.
        /// </summary>
        public IList<ReturnInfo> TransferableReturns
        {
            get
            {
                List<ReturnInfo> found = new List<ReturnInfo>();
                ITaxReturnService returnService = Ioc.Resolve<ITaxReturnService>();
                returnService.StartScanForTransferableReturns(found.Add);
                returnService.EndScanForTransferableReturns();
                return found;
            }
        }

        public static TransferReportData TransferReport
        {
            get { return Ioc.Resolve<ITaxReturnService>().TransferReport; }
        }

        public void AddGroupTemplateFilter(IGroupTemplateFilter filter)
        {
            this.filters.Add(filter);
        }

        public IList<ReturnInfo> GetExistingReturns()
        {
            List<ReturnInfo> returns = Ioc.Resolve<ITaxReturnService>().GetExistingReturns().ToList();
            if (this.ExistingReturnSortComparer != null)
            {
                returns.Sort(this.ExistingReturnSortComparer);
            }

            return returns;
        }

        public static bool TransferReturn(TransferTaxReturnProjectContext context)
        {
            return Ioc.Resolve<ITransferReturnService>().TransferReturn(context);
        }

        public static void CompleteCalculations()
        {
            Ioc.Resolve<ITransferReturnService>().CompleteCalculations();
        }

        /// <summary>
        /// The form set (the kind and year of return) of a return file; empty when it can't be read.
        /// </summary>
        public static string GetFormsetIDFromFile(string fileName, AuthenticationCredentialsData credentials)
        {
            return Ioc.Resolve<ITransferReturnService>().GetFormsetIDFromFile(fileName, credentials, null);
        }
    }
}
