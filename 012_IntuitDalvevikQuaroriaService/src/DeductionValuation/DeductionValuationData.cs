/*
 * Holds one row of deduction valuation data, either a category heading or an item whose high,
 * medium and low values are kept as strings. ToString picks the display text from IsCategory, so
 * one type serves both row kinds.
 */
namespace Intuit.Dalvevik.Quaroria.Service.DeductionValuation
{
    public class DeductionValuationData
    {
        private string description;
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        private string highValue;
        public string HighValue
        {
            get { return highValue; }
            set { highValue = value; }
        }

        private string medValue;
        public string MedValue
        {
            get { return medValue; }
            set { medValue = value; }
        }
        
        private string lowValue;
        public string LowValue
        {
            get { return lowValue; }
            set { lowValue = value; }
        }

        private bool isCategory;
        public bool IsCategory
        {
            get { return isCategory; }
            set { isCategory = value; }
        }
        
        /// <summary>
        /// Category rows show Name. Item rows show Description after three spaces, so items appear
        /// indented under their category wherever this text is displayed. For example, Description
        /// "Coat" gives "   Coat".
        /// </summary>
        public override string ToString()
        {
            if (IsCategory)
                return Name;
            else
                return "   " + Description;
        }
    }
}
