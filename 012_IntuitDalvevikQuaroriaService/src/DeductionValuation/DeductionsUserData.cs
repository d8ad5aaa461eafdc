/*
 * Holds a user's entries for one deduction item, with high and medium values and quantities kept
 * as strings. Total computes a money amount from them each time it is read.
 */
using System;
using System.Globalization;

namespace Intuit.Dalvevik.Quaroria.Service.DeductionValuation
{
    public class DeductionsUserData
    {
        private string description;
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        private string highValue;
        public string HighValue
        {
            get { return highValue; }
            set { highValue = value; }
        }

        private string highQty;
        public string HighQuantity
        {
            get { return highQty; }
            set { highQty = value; }
        }

        private string medValue;
        public string MedValue
        {
            get { return medValue; }
            set { medValue = value; }
        }

        private string medQty;
        public string MediumQuantity
        {
            get { return medQty; }
            set { medQty = value; }
        }

        private bool custom;
        public bool Custom
        {
            get { return custom; }
            set { custom = value; }
        }

        /// <summary>
        /// Each value and quantity pair adds value times quantity only when the quantity parses as
        /// a whole number and the value parses as a double in the current culture. A pair that
        /// fails either check adds nothing. For example, HighQuantity "2", HighValue "15.5",
        /// MediumQuantity "3" and MedValue "4" give 31 + 12 = 43. A quantity of "1.5" drops its
        /// pair.
        /// </summary>
        public double Total
        {
            get
            {
                double ret = 0.0;
                int qtyVal = 0;
                double mny = 0.0;
                if (Int32.TryParse(HighQuantity, out qtyVal))
                {
                    double qty = Convert.ToDouble(this.HighQuantity, CultureInfo.CurrentCulture);
                    if (Double.TryParse(this.HighValue, out mny))
                        ret = (Convert.ToDouble(this.HighValue, CultureInfo.CurrentCulture) * qty);
                }

                // The medium pair adds to the running result, while the high pair assigns it, so
                // the high block must run first.
                if (Int32.TryParse(MediumQuantity, out qtyVal))
                {
                    double qty = Convert.ToDouble(this.MediumQuantity, CultureInfo.CurrentCulture);
                    if (Double.TryParse(this.MedValue, out mny))
                        ret += (Convert.ToDouble(this.MedValue, CultureInfo.CurrentCulture) * qty);
                }
                return ret;
            }
        }
   
    }
}
