/*
 * Pairs a formset name with its filing status and a flag marking whether the formset is federal.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
    public class FilingStatusItem
    {
        public string FormSet
        {
            get;
            set;
        }

        public FilingStatusType FilingStatus
        {
            get;
            set;
        }

        public bool IsFederal
        {
            get;
            set;
        }
    }
}
