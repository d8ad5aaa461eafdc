/*
 * Holds ten independent boolean flags about the state of one field copy, each an auto-property
 * that starts as false. No member checks or combines them, so any mix of flags can be set at once.
 * Callers decide what each combination means.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    public class FieldCopyContextAttributes
    {
        public bool IsUsed
        {
            get;
            set;
        }
        public bool IsApproximated
        {
            get;
            set;
        }
        public bool IsInError
        {
            get;
            set;
        }
        public bool IsOverriden
        {
            get;
            set;
        }
        public bool IsItemized
        {
            get;
            set;
        }
        public bool IsComputed
        {
            get;
            set;
        }
        public bool IsConverted
        {
            get;
            set;
        }
        public bool IsImported
        {
            get;
            set;
        }
        public bool IsDropAssigned
        {
            get;
            set;
        }
        public bool IsCalcDefault
        {
            get;
            set;
        }
    }
}
